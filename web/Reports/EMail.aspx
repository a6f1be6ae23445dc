<%@ Page Language="C#" Inherits="Reports_EMail" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit.HTMLEditor" TagPrefix="cc2" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblMessage" runat="server" />
    To <asp:TextBox ID="Email_To" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Email_To" ErrorMessage="Required" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="Email_To" ValidationExpression="^([\w\.\-]+@[\w\-]+(\.[\w\-]+)+[,;]?)+$" ErrorMessage="Invalid" />
    Cc <asp:TextBox ID="Email_Cc" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="Email_Cc" ValidationExpression="^([\w\.\-]+@[\w\-]+(\.[\w\-]+)+[,;]?)+$" ErrorMessage="Invalid" />
    Bcc <asp:TextBox ID="EMail_Bcc" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="EMail_Bcc" ValidationExpression="^([\w\.\-]+@[\w\-]+(\.[\w\-]+)+[,;]?)+$" ErrorMessage="Invalid" />
    Template <asp:DropDownList ID="Email_Template" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Email_Template_SelectedIndexChanged" />
    Subject <asp:TextBox ID="Email_Subject" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="Email_Subject" ErrorMessage="Required" />
    <cc2:Editor ID="Email" runat="server" />
    <asp:GridView ID="gvDocument" runat="server" AutoGenerateColumns="false" OnRowDeleting="gvDocument_RowDeleting">
      <Columns>
        <asp:BoundField DataField="Attachement_Description" HeaderText="Attachment" />
        <asp:CommandField ShowDeleteButton="true" />
      </Columns>
    </asp:GridView>
    <asp:HyperLink ID="HyperLink1" runat="server" Text="Attach" />
    <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
  <div id="confirm" runat="server">
    <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
      <asp:Label ID="Label52" runat="server" Text="Description" /> <asp:TextBox ID="Attachement_Desc" runat="server" />
      <asp:Label ID="Label1" runat="server" Text="File" /> <asp:FileUpload ID="Attachement_File" runat="server" />
      <asp:Button ID="btnAttach" runat="server" Text="Attach" OnClick="btnAttach_Click" CausesValidation="false" />
      <asp:Button ID="Button1" runat="server" Text="Close" CausesValidation="false" />
    </ContentTemplate></asp:UpdatePanel>
  </div>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HyperLink1" PopupControlID="confirm" CancelControlID="Button1" />
</form>
</body>
</html>
