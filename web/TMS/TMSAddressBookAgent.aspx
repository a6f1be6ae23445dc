<%@ Page Language="C#" Inherits="TMSAddressBookAgent" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Image ID="Company_Logo" runat="server" />
  <asp:Label ID="lblSoftwareVersion" runat="server" />
  <asp:HyperLink ID="HyperLink4" runat="server" />
  <asp:LoginStatus ID="LoginStatus2" runat="server" OnLoggingOut="LoginStatus2_LoggingOut" />
  <div id="ShowMessage" runat="server" visible="false"><asp:Label ID="lblMessage" runat="server" /></div>
  <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
  <cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Address Book"><ContentTemplate>
      <asp:Label ID="Customer_Id" runat="server" />
      <asp:TextBox ID="Customer_Name" runat="server" />
      <asp:TextBox ID="Customer_Address" runat="server" />
      <asp:GridView ID="gvPhone_No" runat="server" AutoGenerateColumns="false">
        <Columns><asp:TemplateField HeaderText="Phone No"><ItemTemplate>
          <asp:TextBox ID="Phone_No" runat="server" Text='<%# Eval("Phone_No") %>' /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView>
      <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add Phone No" OnClick="LinkButtonAddLink_Click" CausesValidation="false" />
      <asp:GridView ID="gvEmailId" runat="server" AutoGenerateColumns="false">
        <Columns><asp:TemplateField HeaderText="Email Id"><ItemTemplate>
          <asp:TextBox ID="Email_Id" runat="server" Text='<%# Eval("Email_Id") %>' /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView>
      <asp:LinkButton ID="LinkButtonAddEmailId" runat="server" Text="Add Email Id" OnClick="LinkButtonAddEmailId_Click" CausesValidation="false" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:Panel ID="Panel2" runat="server">
        <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="nCustomer_Id">Customer Id</asp:ListItem><asp:ListItem Value="sCustomer_Name">Customer Name</asp:ListItem><asp:ListItem Value="sCustomer_Address">Address</asp:ListItem></asp:DropDownList>
        <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value=" AND " Selected="True">And</asp:ListItem><asp:ListItem Value=" OR ">Or</asp:ListItem></asp:RadioButtonList>
        <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="nCustomer_Id">Customer Id</asp:ListItem><asp:ListItem Value="sCustomer_Name">Customer Name</asp:ListItem><asp:ListItem Value="sCustomer_Address">Address</asp:ListItem></asp:DropDownList>
        <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
        <asp:TextBox ID="txtSearch1" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="Search" />
        <asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" ValidationGroup="Search" />
      </asp:Panel>
      <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" CausesValidation="false" />
      <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" CausesValidation="false" />
      <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" CausesValidation="false" />
      <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
        <Columns><asp:ButtonColumn CommandName="Edit" Text="Edit" /></Columns>
      </asp:DataGrid>
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
  <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</form>
</body>
</html>
