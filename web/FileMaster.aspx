<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="FileMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" /><asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" /><asp:Label ID="lblMode" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" /><asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
  <asp:RadioButtonList ID="File_Options" runat="server" AutoPostBack="true" OnSelectedIndexChanged="File_Options_SelectedIndexChanged"><asp:ListItem Selected="True">File Status</asp:ListItem><asp:ListItem>File Campaigns</asp:ListItem></asp:RadioButtonList>
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
  <asp:MultiView ID="MultiView1" runat="server" ActiveViewIndex="0">
    <asp:View ID="View1" runat="server">
      <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" /><asp:ImageButton ID="imgBtnProcessName" runat="server" OnClick="imgBtnProcessName_Click" CausesValidation="false" />
      <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="Process_Name" Operator="DataTypeCheck" Type="String" ErrorMessage="Select Process" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator1" />
      <asp:DropDownList ID="sCampaign_Name" runat="server" /><asp:ImageButton ID="imgBtnCampaign" runat="server" OnClick="imgBtnCampaign_Click" CausesValidation="false" />
      <asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="sCampaign_Name" Operator="DataTypeCheck" Type="String" ErrorMessage="Select Campaign" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator2" />
      <asp:TextBox ID="File_Id" runat="server" /><asp:TextBox ID="File_Id_To" runat="server" /><asp:TextBox ID="File_Name" runat="server" />
      <asp:RadioButtonList ID="File_Status" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Active</asp:ListItem><asp:ListItem>Inactive</asp:ListItem></asp:RadioButtonList>
      <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
      <asp:GridView ID="gvFileName" runat="server" AutoGenerateColumns="false"><Columns>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="isActive" runat="server" Checked='<%# Convert.ToBoolean(Eval("IsActive")) %>' ToolTip='<%# Eval("File_Id") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="File_Id" HeaderText="File Id" />
        <asp:BoundField DataField="File_Name" HeaderText="File Name" />
        <asp:TemplateField HeaderText="Priority"><ItemTemplate><asp:TextBox ID="File_Priority" runat="server" Text='<%# Eval("File_Priority") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Valid Up To"><ItemTemplate><asp:TextBox ID="Valid_Up_To" runat="server" Text='<%# Eval("Valid_Up_To") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="Total" HeaderText="Total" />
        <asp:BoundField DataField="DialedNumber" HeaderText="Dialed" />
        <asp:BoundField DataField="DND" HeaderText="DND" />
        <asp:BoundField DataField="AgentDisposed" HeaderText="Agent Disposed" />
        <asp:BoundField DataField="SystemDisposed" HeaderText="System Disposed" />
        <asp:BoundField DataField="NotDialed" HeaderText="Not Dialed" />
        <asp:BoundField DataField="FreshNumber" HeaderText="Fresh" />
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAllForRetain_CallBack" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllForRetain_CallBack_CheckedChanged" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="Retain_CallBack" runat="server" Checked='<%# Convert.ToBoolean(Eval("Retain_CallBack")) %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAllForDelete" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllForDelete_CheckedChanged" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="Mark_For_Deletion" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate><asp:Button ID="btnChkEligibility" runat="server" Text="Check Eligibility" CommandArgument='<%# Eval("File_Id") %>' OnClick="btnChkEligibility_Click" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
      </Columns></asp:GridView>
    </asp:View>
    <asp:View ID="View2" runat="server">
      <asp:DropDownList ID="DdlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlProcess_SelectedIndexChanged" />
      <asp:CompareValidator ID="CompareValidator3" runat="server" ControlToValidate="DdlProcess" Operator="DataTypeCheck" Type="String" ErrorMessage="Select Process" />
      <asp:DropDownList ID="DdlFileName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlFileName_SelectedIndexChanged" />
      <asp:CompareValidator ID="CompareValidator4" runat="server" ControlToValidate="DdlFileName" Operator="DataTypeCheck" Type="String" ErrorMessage="Select File" />
      <asp:Panel ID="Panel2" runat="server"><asp:GridView ID="GridView1" runat="server" /></asp:Panel>
    </asp:View>
  </asp:MultiView>
  </ContentTemplate></asp:UpdatePanel>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>
