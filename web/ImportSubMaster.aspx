<%@ Page Language="C#" Inherits="ImportSubMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Import SubMaster</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlSubName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSubName_SelectedIndexChanged" />
  <asp:Label ID="Label6" runat="server" />
  <asp:DropDownList ID="ImportFromType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ImportFromType_SelectedIndexChanged">
    <asp:ListItem Value="0" Text="--Select--" /><asp:ListItem Value=".xls" /><asp:ListItem Value=".csv" />
  </asp:DropDownList>
  <asp:CheckBox ID="chkDelete" runat="server" Text="Delete existing" />
  <asp:GridView ID="gvDatabaseTable" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDatabaseTable_RowDataBound" OnRowDeleting="gvDatabaseTable_RowDeleting">
    <Columns>
      <asp:TemplateField HeaderText="No Mapping"><ItemTemplate> <asp:CheckBox ID="NoMapping" runat="server" AutoPostBack="true" OnCheckedChanged="dataFilter_CheckedChanged" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Type"><ItemTemplate> <asp:TextBox ID="Field_Type" runat="server" Text='<%# Eval("Field_Type") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Table Field"><ItemTemplate> <asp:TextBox ID="tableFieldName" runat="server" Text='<%# Eval("tableFieldName") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="File Field"><ItemTemplate> <asp:DropDownList ID="fileFieldName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFieldsName_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Filter"><ItemTemplate> <asp:CheckBox ID="dataFilter" runat="server" AutoPostBack="true" OnCheckedChanged="dataFilter_CheckedChanged" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <div id="ShowMessage" runat="server"><asp:Label ID="uploadedmsg" runat="server" /></div>
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:Button ID="btnPopup" runat="server" Text="Upload" />
  <asp:Panel ID="Panel2" runat="server">
    <asp:FileUpload ID="FileToUpload" runat="server" />
    <asp:Button ID="btnUploadOk" runat="server" Text="Ok" OnClick="btnUploadOk_Click" />
    <asp:Button ID="btnUploadCancel" runat="server" Text="Cancel" OnClick="btnUploadCancel_Click" />
  </asp:Panel>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPopup" PopupControlID="Panel2" />
</form>
</body>
</html>
