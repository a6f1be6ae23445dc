<%@ Page Language="C#" Inherits="Evladex_RecordingSearch" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:TextBox ID="txtfromdate" runat="server" />
    <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtfromdate" />
    <asp:TextBox ID="txttodate" runat="server" />
    <cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txttodate" />
    <asp:DropDownList ID="ddlprocess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlprocess_SelectedIndexChanged" />
    <asp:CompareValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ddlprocess" Operator="NotEqual" ValueToCompare="--Select--" ValidationGroup="s" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="RequiredFieldValidator3" />
    <asp:DropDownList ID="ddlcampaign" runat="server" />
    <asp:TextBox ID="txtuniqueid" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtfromdate" ValidationGroup="s" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender4" runat="server" TargetControlID="RequiredFieldValidator4" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" ValidationGroup="s" OnClick="btnSearch_Click" />
    <asp:Button ID="btnDownloadingRecording" runat="server" Text="Download" OnClick="btnDownloadingRecording_Click" />
    <asp:Label ID="Process_Recording_Folder" runat="server" Visible="false" />
    <asp:Label ID="WaveFileAddress" runat="server" Visible="false" />
    <asp:Label ID="sIpPBXAddress" runat="server" Visible="false" />
    <asp:Label ID="Recording_Backup_Path" runat="server" Visible="false" />
    <asp:Label ID="lblmsg" runat="server" />
    <asp:GridView ID="gvLogTable" runat="server" OnRowDataBound="gvLogTable_RowDataBound">
      <Columns>
        <asp:TemplateField>
          <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField><ItemTemplate>
          <asp:LinkButton ID="playFile" runat="server" Text="Play" ToolTip='<%# Eval("rec_file") %>' CommandArgument='<%# Eval("Wave_Folder") %>' OnClick="playFile_Click" />
        </ItemTemplate></asp:TemplateField>
      </Columns>
    </asp:GridView>
    <div id="PanelItem" runat="server" style="display:none">
      <asp:Label ID="lblrecording" runat="server" />
      <asp:ImageButton ID="ImageButton2" runat="server" OnClick="ImageButton2_Click" />
      <audio id="audio1" runat="server" controls="controls"><source id="audiosrc" runat="server" /></audio>
    </div>
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</form>
</body>
</html>
