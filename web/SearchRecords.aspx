<%@ Page Language="C#" Inherits="SearchRecords" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <table id="SoftwareBackColor" runat="server"><tr><td>
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblPhoneNo" runat="server" Visible="False" />
    <asp:Label ID="lblcallmode" runat="server" Visible="False" />
    <asp:Label ID="Hide_Phone_No" runat="server" Text="False" Visible="False" />
    <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
    <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
    <asp:Label ID="lblMessage" runat="server" />
    <asp:GridView ID="gvIntermediateData" runat="server"><Columns>
      <asp:TemplateField><ItemTemplate><asp:LinkButton ID="LinkButton2" runat="server" Text="Dial" ToolTip='<%# Eval("SrNo") %>' CommandArgument='<%# Eval("Master_Id") %>' OnClick="LinkButton2_Click" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkView" runat="server" Text="View" CommandArgument='<%# Eval("Master_Id") %>' OnClick="lnkView_Click" /></ItemTemplate></asp:TemplateField>
    </Columns></asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
  </td></tr></table>
</form>
</body>
</html>
