<%@ Page Language="C#" Inherits="ZensaVik_DocumentationSec" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblUniqueId" runat="server" Text="0" Visible="False" />
    <asp:Label ID="lblfilePath" runat="server" Visible="False" />
    <asp:DropDownList ID="Registration_Id" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Registration_Id" InitialValue="0" ErrorMessage="Required" Display="None" />
    <cc1:ValidatorCalloutExtender ID="RequiredFieldValidator1_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator1" />
    <asp:DropDownList ID="Register_Id" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="Register_Id" InitialValue="0" ErrorMessage="Required" Display="None" />
    <cc1:ValidatorCalloutExtender ID="RequiredFieldValidator2_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator2" />
    <asp:DropDownList ID="Document_Id" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Document_Id" InitialValue="0" ErrorMessage="Required" Display="None" />
    <cc1:ValidatorCalloutExtender ID="RequiredFieldValidator3_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator3" />
    <asp:DropDownList ID="Individual_Id" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="Individual_Id" InitialValue="0" ErrorMessage="Required" Display="None" />
    <cc1:ValidatorCalloutExtender ID="RequiredFieldValidator4_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator4" />
    <asp:TextBox ID="Name" runat="server" />
    <asp:TextBox ID="Place" runat="server" />
    <asp:TextBox ID="Date" runat="server" /><cc1:CalendarExtender ID="Date_CalendarExtender" runat="server" TargetControlID="Date" Format="dd/MM/yyyy" />
    <asp:TextBox ID="Reg_Date" runat="server" /><cc1:CalendarExtender ID="Date0_CalendarExtender" runat="server" TargetControlID="Reg_Date" Format="dd/MM/yyyy" />
    <asp:DropDownList ID="Document_Available" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Document_in_Office" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Document_Att" runat="server"><asp:ListItem>To be billed</asp:ListItem><asp:ListItem>Billed</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Doc_Reached" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Document_Submitted" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="P_start" runat="server" /><cc1:CalendarExtender ID="P_start_CalendarExtender" runat="server" TargetControlID="P_start" Format="dd/MM/yyyy" />
    <asp:TextBox ID="P_End" runat="server" /><cc1:CalendarExtender ID="P_End_CalendarExtender" runat="server" TargetControlID="P_End" Format="dd/MM/yyyy" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:TextBox ID="Comment" runat="server" />
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
    <asp:Label ID="lblMsg" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound"><Columns>
      <asp:TemplateField><ItemTemplate>
        <asp:Button ID="btnEdit" runat="server" Text="Edit" CommandArgument='<%# Eval("Unique_Id") %>' OnClick="btnEdit_Click" CausesValidation="false" />
        <asp:Button ID="btnDelete" runat="server" Text="Delete" CommandArgument='<%# Eval("Unique_Id") %>' OnClick="btnDelete_Click" CausesValidation="false" />
      </ItemTemplate></asp:TemplateField>
    </Columns></asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
