<%@ Page Language="C#" Inherits="ImportLog" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Import Log</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
  <asp:Label ID="Label1" runat="server" Text="Process" />
  <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
  <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="ddlProcessName" ValueToCompare="--Select--" Operator="NotEqual" ValidationGroup="Import" />
  <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator1" />
  <asp:Label ID="Label2" runat="server" Text="Campaign" />
  <asp:DropDownList ID="ddlCampaign" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCampaign_SelectedIndexChanged1" />
  <asp:Label ID="processname" runat="server" />
  <asp:Label ID="Label4" runat="server" Text="File" />
  <asp:DropDownList ID="File_Name" runat="server" />
  <asp:Label ID="Label9" runat="server" Text="Import from" />
  <asp:DropDownList ID="ImportFromType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ImportFromType_SelectedIndexChanged">
    <asp:ListItem Text="--Select--" /><asp:ListItem Value=".xls" /><asp:ListItem Value=".csv" />
  </asp:DropDownList>
  <asp:CompareValidator ID="CompareValidator3" runat="server" ControlToValidate="ImportFromType" ValueToCompare="--Select--" Operator="NotEqual" ValidationGroup="Import" />
  <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="CompareValidator3" />
  <asp:LinkButton ID="LinkButton1" runat="server" Text="Sample file" OnClick="LinkButton1_Click" />
  <asp:CheckBox ID="chkShowMapping" runat="server" AutoPostBack="true" OnCheckedChanged="chkShowMapping_CheckedChanged" />
  <asp:Panel ID="Panel1" runat="server">
  <asp:GridView ID="gvDatabaseTable" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDatabaseTable_RowDataBound">
    <Columns>
      <asp:TemplateField HeaderText="No Mapping"><ItemTemplate> <asp:CheckBox ID="NoMapping" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Table Field"><ItemTemplate> <asp:TextBox ID="tableFieldName" runat="server" Text='<%# Eval("tableFieldName") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="File Field"><ItemTemplate> <asp:DropDownList ID="fileFieldName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFieldsName_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Constant"><ItemTemplate> <asp:DropDownList ID="constantValue" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Type"><ItemTemplate> <asp:TextBox ID="Field_Type" runat="server" Text='<%# Eval("Field_Type") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Filter"><ItemTemplate> <asp:CheckBox ID="dataFilter" runat="server" AutoPostBack="true" OnCheckedChanged="dataFilter_CheckedChanged" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  </asp:Panel>
  <asp:Label ID="Label3" runat="server" />
  <div id="Div1" runat="server"></div>
  <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <div id="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /><asp:LinkButton ID="LinkButton2" runat="server" Text="Duplicate data" OnClick="LinkButton2_Click" /></div>
  <asp:Label ID="lblCurrentPosition" runat="server" Visible="false" />
  <asp:Label ID="lblRowId" runat="server" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:Label ID="lblFile_Id" runat="server" Visible="false" />
  <asp:Label ID="lblFileName" runat="server" Visible="false" />
  <asp:Label ID="lblInsertDate" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
  </ContentTemplate></asp:UpdatePanel>
  <asp:HyperLink ID="HyperLink1" runat="server" />
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HyperLink1" PopupControlID="Panel2" />
  <asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate><asp:Label ID="Label12" runat="server" /></ProgressTemplate></asp:UpdateProgress>
  <asp:Panel ID="Panel2" runat="server">
    <div id="uploadFile" runat="server"><asp:FileUpload ID="FileToUpload" runat="server" /></div>
    <asp:Button ID="btnUploadOk" runat="server" Text="Ok" OnClick="btnUploadOk_Click" />
    <asp:Button ID="btnUploadCancel" runat="server" Text="Cancel" OnClick="btnUploadCancel_Click" />
  </asp:Panel>
</form>
</body>
</html>
