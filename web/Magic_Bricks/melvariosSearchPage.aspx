<%@ Page Language="C#" Inherits="Magic_Bricks_melvariosSearchPage" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
  <asp:Label ID="lblProject" runat="server" Text="Project" /> <asp:TextBox ID="txtProject" runat="server" />
  <cc1:AutoCompleteExtender ID="txtProject_AutoCompleteExtender" runat="server" TargetControlID="txtProject" ServiceMethod="GetCompletionList" />
  <asp:Label ID="Label2" runat="server" Text="Property Type" /> <asp:TextBox ID="txtPropertyType" runat="server" />
  <asp:Label ID="Label3" runat="server" Text="City" /> <asp:TextBox ID="txtCity" runat="server" AutoPostBack="true" OnTextChanged="txtCity_TextChanged" />
  <cc1:AutoCompleteExtender ID="txtCity_AutoCompleteExtender" runat="server" TargetControlID="txtCity" ServiceMethod="GetCompletionListCity" />
  <asp:Label ID="lblMasterId" runat="server" />
  <asp:Label ID="lblProject0" runat="server" Text="Locality" /> <asp:TextBox ID="txtLocality" runat="server" />
  <cc1:AutoCompleteExtender ID="txtLocality_AutoCompleteExtender" runat="server" TargetControlID="txtLocality" ServiceMethod="GetCompletionList2" />
  <asp:Label ID="lblProject1" runat="server" Text="Min Budget" /> <asp:TextBox ID="txtMin_Budget" runat="server" />
  <asp:Label ID="lblProject2" runat="server" Text="Max Budget" /> <asp:TextBox ID="txtMax_Budget" runat="server" />
  <asp:TextBox ID="txtPossession_Date" runat="server" ToolTip="MM-yyyy" />
  <asp:DropDownList ID="Possession_Status" runat="server">
    <asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Ready To Move</asp:ListItem><asp:ListItem>Under Construction</asp:ListItem>
    <asp:ListItem>New Launch</asp:ListItem><asp:ListItem>Pre Launch</asp:ListItem><asp:ListItem>Resale</asp:ListItem>
    <asp:ListItem>----------</asp:ListItem><asp:ListItem>Within 1 Year</asp:ListItem><asp:ListItem>Within 2 Years</asp:ListItem>
    <asp:ListItem>Within 3 Years</asp:ListItem><asp:ListItem>After 3 Years</asp:ListItem>
  </asp:DropDownList>
  <asp:TextBox ID="txtSuburb" runat="server" /> <asp:TextBox ID="txtNearby_Localities" runat="server" /> <asp:TextBox ID="txtBedroom" runat="server" />
  <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
  <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
  <asp:Label ID="lblMessage" runat="server" />
  <asp:GridView ID="gvData2" runat="server"><Columns>
    <asp:TemplateField><ItemTemplate>
      <asp:CheckBox ID="CheckBox2" runat="server" ToolTip='<%# Eval("Master_Id") %>' />
      <asp:CheckBox ID="chkSiteVisit" runat="server" />
      <asp:CheckBox ID="chkNotIntrested" runat="server" />
      <asp:TextBox ID="txtRemarks" runat="server" />
    </ItemTemplate></asp:TemplateField>
  </Columns></asp:GridView>
  <asp:GridView ID="gvData1" runat="server"><Columns>
    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" ToolTip='<%# Eval("Master_Id") %>' /></ItemTemplate></asp:TemplateField>
  </Columns></asp:GridView>
  <asp:Label ID="lblBrokerRecords" runat="server" Visible="false" />
  <asp:Label ID="lblBrokerTableName" runat="server" Visible="false" />
  <asp:Label ID="lblDevelopersRecords" runat="server" Visible="false" />
  <asp:Label ID="lblDevelopersTableName" runat="server" Visible="false" />
  <asp:Label ID="lblLeads_Per_Day" runat="server" Visible="false" />
  <asp:Label ID="lblProcess_Table_Name" runat="server" Visible="false" />
  <asp:Label ID="lblMontly_Target_Per" runat="server" Visible="false" />
  <asp:Label ID="lblLocality_Table_Name" runat="server" Visible="false" />
  <asp:Label ID="lblMax_Developer_Records" runat="server" Visible="false" />
  <asp:Label ID="lblBudget_Per" runat="server" Visible="false" />
</form>
</body>
</html>
