<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="DND" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnReset" runat="server" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
      <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
      <asp:CompareValidator ID="CompareValidator5" runat="server" ControlToValidate="Process_Name" Operator="NotEqual" ValueToCompare="--Select--" />
      <asp:DropDownList ID="sCampaign_Name" runat="server" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged" />
      <asp:CompareValidator ID="CompareValidator6" runat="server" ControlToValidate="sCampaign_Name" Operator="NotEqual" ValueToCompare="0" />
      <asp:TextBox ID="File_Id" runat="server" />
      <asp:TextBox ID="File_Id_To" runat="server" />
      <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
      <asp:Panel ID="Panel3" runat="server">
        <asp:GridView ID="gvFileName" runat="server">
          <Columns>
            <asp:TemplateField>
              <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
              <ItemTemplate><asp:CheckBox ID="isSelect" runat="server" ToolTip='<%# Eval("File_Id") %>' /></ItemTemplate>
            </asp:TemplateField>
          </Columns>
        </asp:GridView>
      </asp:Panel>
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator5" />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator6" />
    </ContentTemplate></asp:UpdatePanel>
    <asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>
