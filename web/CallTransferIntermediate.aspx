<%@ Page Language="C#" Inherits="CallTransferIntermediate" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title></title></head><body><form runat="server">
<asp:ScriptManager runat="server" />
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<asp:Label ID="Hide_Phone_No" runat="server" Visible="false" />
<asp:Label ID="lblPhoneNo" runat="server" Visible="false" />
<asp:Label ID="lblcallmode" runat="server" Visible="false" />
<asp:Label ID="lblMessage" runat="server" />
<table id="SoftwareBackColor" runat="server"><tr><td>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
<asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
<asp:GridView ID="gvIntermediateData" runat="server">
<Columns><asp:TemplateField><ItemTemplate>
<asp:LinkButton ID="LinkButton2" runat="server" Text='<%# Eval("Phone_No") %>' CommandArgument='<%# Eval("SrNo") %>' OnClick="LinkButton2_Click" />
</ItemTemplate></asp:TemplateField></Columns>
</asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</td></tr></table>
</form></body></html>
