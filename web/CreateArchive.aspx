<%@ Page Language="C#" Inherits="CreateArchive" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
  <asp:DropDownList ID="sCampaign_Name" runat="server" />
  <asp:TextBox ID="File_Id" runat="server" /><asp:TextBox ID="File_Id_To" runat="server" />
  <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
  <asp:GridView ID="gvFileName" runat="server">
    <Columns>
      <asp:TemplateField>
        <HeaderTemplate>
          <asp:CheckBox ID="chkUnmark" runat="server" AutoPostBack="true" OnCheckedChanged="chkUnmark_CheckedChanged" />
          <asp:CheckBox ID="chkSelectAllForArchive" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllForArchive_CheckedChanged" />
          <asp:CheckBox ID="chkDeleteAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkDeleteAll_CheckedChanged" />
        </HeaderTemplate>
        <ItemTemplate>
          <asp:CheckBox ID="isUnmark" runat="server" ToolTip='<%# Eval("File_Id") %>' />
          <asp:CheckBox ID="Archive" runat="server" ToolTip='<%# Eval("File_Id") %>' />
          <asp:CheckBox ID="isDelete" runat="server" ToolTip='<%# Eval("File_Id") %>' />
        </ItemTemplate>
      </asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:Panel ID="pnlPassword" runat="server">
    <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
    <asp:Button ID="btnOk" runat="server" Text="OK" OnClick="btnOk_Click" />
  </asp:Panel>
  <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="imgBtnSave" PopupControlID="pnlPassword" />
  <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
</asp:Content>
