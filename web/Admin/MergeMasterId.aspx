<%@ Page Language="C#" Inherits="Admin_MergeMasterId" %>
<html>
<head runat="server"><title>Merge Master Id</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblAddRight" runat="server" Visible="False" /><asp:Label ID="lblEditRight" runat="server" Visible="False" /><asp:Label ID="lblDelRight" runat="server" Visible="False" />
<asp:DropDownList ID="Process_Name" runat="server" />
<asp:TextBox ID="txtPhone_No_From" runat="server" /><asp:Button ID="btnFromSubmit" runat="server" Text="Show" OnClick="btnFromSubmit_Click" /><asp:Label ID="lblMasterIdfrom" runat="server" />
<asp:GridView ID="gvfrom" runat="server" AutoGenerateColumns="false"><Columns>
<asp:TemplateField><ItemTemplate><asp:TextBox ID="Fields" runat="server" Text='<%# Eval("Field_Name") %>' /><asp:TextBox ID="ValuesFrom" runat="server" Text='<%# Eval("ValuesFrom") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="Merge" runat="server" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:TextBox ID="txtPhone_No_To" runat="server" /><asp:Button ID="btnToSubmit" runat="server" Text="Show" OnClick="btnToSubmit_Click" /><asp:Label ID="lblMasterIDTo" runat="server" />
<asp:GridView ID="gvTo" runat="server" AutoGenerateColumns="false"><Columns>
<asp:BoundField DataField="Field_Name" /><asp:BoundField DataField="Values" />
</Columns></asp:GridView>
<asp:Button ID="btnMerge" runat="server" Text="Merge" OnClick="btnMerge_Click" /><asp:Button ID="btncancel" runat="server" Text="Cancel" OnClick="btncancel_Click" />
</form>
</body>
</html>
