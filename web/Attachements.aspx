<%@ Page Language="C#" Inherits="Attachements" %>
<html>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<asp:Label ID="lblErrorMessage" runat="server" />
<asp:Label ID="Process_Id" runat="server" /> <asp:Label ID="Master_Id" runat="server" />
<asp:DropDownList ID="Attachement_Description" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Id Proof</asp:ListItem><asp:ListItem>Address Proof</asp:ListItem><asp:ListItem>Other</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="Attachement_Description" InitialValue="--Select--" Text="*" />
<asp:FileUpload ID="Attachement_Path" runat="server" />
<asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" />
<asp:GridView ID="gvDocument" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundField DataField="Attachement_Description" HeaderText="Description" />
<asp:TemplateField><ItemTemplate><asp:ImageButton ID="btnDelete" runat="server" AlternateText="Delete" CommandArgument='<%# Eval("Attachement_Id") %>' OnClick="btnDelete_Click" /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
</form>
</body>
</html>
