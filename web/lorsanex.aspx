<%@ Page Language="C#" Inherits="lorsanex" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<html><body><form runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:TextBox ID="Partner_Code" runat="server" />
  <asp:TextBox ID="txtCustomerName" runat="server" />
  <asp:TextBox ID="Partner_Name" runat="server" />
  <asp:TextBox ID="Registration_No" runat="server" />
  <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
  <asp:GridView ID="grdData" runat="server">
    <Columns>
      <asp:TemplateField><ItemTemplate>
        <asp:LinkButton ID="AddRemarks" runat="server" Text="Remarks" CommandArgument='<%# Eval("MID") %>' ToolTip='<%# Eval("PhoneNo") %>' OnClick="AddRemarks_Click" />
      </ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:Panel ID="pnlRemarks" runat="server">
    <asp:Label ID="MasterId" runat="server" />
    <asp:DataList ID="lstData" runat="server"><ItemTemplate><%# Eval("Column_Name") %>: <%# Eval("ColumnValue") %></ItemTemplate></asp:DataList>
    <asp:DropDownList ID="ddlDisposition" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDisposition_SelectedIndexChanged" />
    <asp:DropDownList ID="ddlSubDisposition" runat="server" />
    <asp:TextBox ID="txtRemarks" runat="server" />
    <asp:Button ID="btnAddRemarks" runat="server" Text="Save" OnClick="btnAddRemarks_Click" />
    <asp:Label ID="lblMessage" runat="server" />
  </asp:Panel>
  <asp:HiddenField ID="HiddenField1" runat="server" />
  <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="HiddenField1" PopupControlID="pnlRemarks" />
</form></body></html>
