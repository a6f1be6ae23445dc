<%@ Page Language="C#" Inherits="TMS_UserNewTicket" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit.HTMLEditor" TagPrefix="cc2" %>
<html><head id="Head" runat="server"><title></title></head><body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Image ID="Company_Logo" runat="server" /><asp:Label ID="lblSoftwareVersion" runat="server" /><asp:HyperLink ID="HyperLink4" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <div id="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /></div>
  <asp:LinkButton ID="LinkButton2" runat="server" Text="Search Customer" />
  <asp:Panel ID="Panel3" runat="server">
    <asp:UpdatePanel ID="Search" runat="server"><ContentTemplate>
      <asp:TextBox ID="txtCustomer_Id" runat="server" /><asp:TextBox ID="txtEmail_Id" runat="server" />
      <asp:TextBox ID="txtName" runat="server" /><asp:TextBox ID="txtPhone_No" runat="server" />
      <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
      <asp:GridView ID="gvSearchResult" runat="server" AutoGenerateSelectButton="true" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging" />
    </ContentTemplate></asp:UpdatePanel>
  </asp:Panel>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="LinkButton2" PopupControlID="Panel3" />
  <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate>
    <asp:Label ID="Ticket_Id" runat="server" /><asp:Label ID="Start_Date" runat="server" /><asp:Label ID="Process_Id" runat="server" />
    <asp:TextBox ID="Customer_Id" runat="server" AutoPostBack="true" OnTextChanged="Customer_Id_TextChanged" />
    <asp:TextBox ID="Master_PhoneNo" runat="server" />
    <asp:DropDownList ID="Ticket_Queue" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Ticket_Queue_SelectedIndexChanged" />
    <asp:DropDownList ID="Ticket_Category" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Ticket_Category_SelectedIndexChanged" />
    <asp:DropDownList ID="Ticket_SUB_Category" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
    <asp:DropDownList ID="Email_From" runat="server" />
    <asp:TextBox ID="Customer_PhoneNo" runat="server" /><asp:TextBox ID="Customer_EmailId" runat="server" />
    <asp:TextBox ID="Cc" runat="server" /><asp:TextBox ID="Bcc" runat="server" /><asp:TextBox ID="Subject" runat="server" />
    <cc2:Editor ID="Ticket_Body_Text" runat="server" />
    <asp:DropDownList ID="Agent_Name" runat="server" />
    <asp:DropDownList ID="Ticket_Priority" runat="server" />
    <asp:DropDownList ID="Ticket_Status" runat="server" />
    <asp:Button ID="BtnSave" runat="server" Text="Save" OnClick="BtnSave_Click" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body></html>
