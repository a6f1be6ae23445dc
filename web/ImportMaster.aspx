<%@ Page Language="C#" Inherits="ImportMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Import Master</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
  <asp:HyperLink ID="ExternalLinkProcessName" runat="server" Text="Process" />
  <asp:Label ID="processname" runat="server" />
  <asp:DropDownList ID="ddlCampaign" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCampaign_SelectedIndexChanged1" />
  <asp:HyperLink ID="ExternalLinkCampaignName" runat="server" Text="Campaign" />
  <asp:DropDownList ID="Branch_Name" runat="server" />
  <asp:DropDownList ID="ImportFromType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ImportFromType_SelectedIndexChanged">
    <asp:ListItem Text="--Select--" /><asp:ListItem Value=".xls" /><asp:ListItem Value=".csv" /><asp:ListItem Value="SQL" Text="SQL Query" />
  </asp:DropDownList>
  <asp:CheckBox ID="IsActiveFile" runat="server" Text="Active file" Checked="true" />
  <asp:CheckBox ID="MaintainExistingData" runat="server" Text="Maintain existing data" />
  <asp:CheckBox ID="MoveData" runat="server" Text="Move data" />
  <asp:CheckBox ID="UpdateCampaign" runat="server" Text="Update campaign" />
  <asp:CheckBox ID="UpdateCampaignData" runat="server" Text="Update campaign data" />
  <asp:CheckBox ID="UpdateSanInsert" runat="server" Text="Update insert date" />
  <asp:CheckBox ID="chkUpdate" runat="server" Text="Update existing" />
  <asp:CheckBox ID="filterdnd" runat="server" Text="Filter DND" />
  <asp:CheckBox ID="chkShowMapping" runat="server" Text="Show mapping" Checked="true" AutoPostBack="true" OnCheckedChanged="chkShowMapping_CheckedChanged" />
  <asp:GridView ID="gvDatabaseTable" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDatabaseTable_RowDataBound">
    <Columns>
      <asp:TemplateField HeaderText="No Mapping"><ItemTemplate> <asp:CheckBox ID="NoMapping" runat="server" AutoPostBack="true" OnCheckedChanged="dataFilter_CheckedChanged" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Table Field"><ItemTemplate> <asp:TextBox ID="tableFieldName" runat="server" Text='<%# Eval("tableFieldName") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="File Field"><ItemTemplate> <asp:DropDownList ID="fileFieldName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFieldsName_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Constant"><ItemTemplate> <asp:DropDownList ID="constantValue" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Type"><ItemTemplate> <asp:TextBox ID="Field_Type" runat="server" Text='<%# Eval("Field_Type") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Filter"><ItemTemplate> <asp:CheckBox ID="dataFilter" runat="server" AutoPostBack="true" OnCheckedChanged="dataFilter_CheckedChanged" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" />
  <asp:LinkButton ID="LinkButton1" runat="server" Text="Sample file" OnClick="LinkButton1_Click" />
  <asp:LinkButton ID="LinkButton2" runat="server" Text="Duplicate data" OnClick="LinkButton2_Click" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <div id="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /></div>
  <asp:Label ID="Label4" runat="server" Visible="false" />
  <asp:Label ID="lblFileName" runat="server" Visible="false" />
  <asp:Label ID="lblFile_Id" runat="server" Visible="false" />
  <asp:Label ID="lblInsertDate" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:Button ID="btnPopup" runat="server" Text="Upload" />
  <asp:Panel ID="Panel1" runat="server">
    <asp:FileUpload ID="FileToUpload" runat="server" />
    <asp:Button ID="btnUploadOk" runat="server" Text="Ok" OnClick="btnUploadOk_Click" />
    <asp:Button ID="btnUploadCancel" runat="server" Text="Cancel" OnClick="btnUploadCancel_Click" />
  </asp:Panel>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPopup" PopupControlID="Panel1" />
  <asp:Button ID="btnQueryPopup" runat="server" Text="Query" />
  <asp:Panel ID="Panel2" runat="server">
    <asp:TextBox ID="txtFileName" runat="server" />
    <asp:TextBox ID="txtSQLQuery" runat="server" TextMode="MultiLine" />
    <asp:Button ID="btnQueryOk" runat="server" Text="Ok" OnClick="btnUploadOk_Click" />
  </asp:Panel>
  <cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="btnQueryPopup" PopupControlID="Panel2" />
</form>
</body>
</html>
