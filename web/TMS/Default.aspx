<%@ Page Language="C#" Inherits="TMS_Default" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
  <asp:Image ID="Company_Logo" runat="server" />
  <asp:Label ID="lblSoftwareVersion" runat="server" />
  <asp:LoginStatus ID="LoginStatus2" runat="server" OnLoggingOut="LoginStatus2_LoggingOut" />
  <asp:LinkButton ID="lnkinitialstatus" runat="server" OnClick="lnkinitialstatus_Click1"><span id="InitialStatus" runat="server" /></asp:LinkButton>
  <asp:LinkButton ID="lnknonfinalstatus" runat="server" OnClick="lnknonfinalstatus_Click1"><span id="NonFinalStatus" runat="server" /></asp:LinkButton>
  <asp:LinkButton ID="lnkfinalstatus" runat="server" OnClick="lnkfinalstatus_Click1"><span id="FinalStatus" runat="server" /></asp:LinkButton>
  <asp:LinkButton ID="lnkInitialStatusUser" runat="server" OnClick="lnkInitialStatusUser_Click"><span id="InitialStatusUser" runat="server" /></asp:LinkButton>
  <asp:LinkButton ID="lnknonfinalstatusUser" runat="server" OnClick="lnknonfinalstatusUser_Click"><span id="NonFinalStatusUser" runat="server" /></asp:LinkButton>
  <span id="FinalStatusUser" runat="server" />
  <asp:RadioButton ID="RadioButton1" runat="server" GroupName="Tickets" Checked="true" AutoPostBack="true" OnCheckedChanged="RadioButton1_CheckedChanged" />
  <asp:RadioButton ID="RadioButton2" runat="server" GroupName="Tickets" AutoPostBack="true" OnCheckedChanged="RadioButton2_CheckedChanged" />
  <asp:Label ID="Label1" runat="server" Text="Assign To" />
  <asp:DropDownList ID="ddlTMSGroupId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTMSGroupId_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlAssignTo" runat="server" />
  <asp:Button ID="btnAssign" runat="server" Text="Assign" OnClick="btnAssign_Click" />
  <asp:Label ID="lblStatus" runat="server" Text="Status" />
  <asp:DropDownList ID="ddlStatus" runat="server" />
  <asp:Button ID="btnupdateStatus" runat="server" Text="Update" OnClick="btnupdateStatus_Click" />
  <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:GridView ID="gvSearchResult" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gvSearchResult_Sorting" OnRowDataBound="gvSearchResult_RowDataBound">
    <Columns>
      <asp:BoundField DataField="Ticket_Id" HeaderText="Ticket Id" />
      <asp:TemplateField>
        <HeaderTemplate><asp:CheckBox ID="Select_All" runat="server" AutoPostBack="true" OnCheckedChanged="Select_All_CheckedChanged" /></HeaderTemplate>
        <ItemTemplate><asp:CheckBox ID="select" runat="server" ToolTip='<%# Eval("Ticket_Id") %>' /></ItemTemplate>
      </asp:TemplateField>
      <asp:BoundField DataField="Phone_No" HeaderText="Phone No" />
      <asp:BoundField DataField="Subject" HeaderText="Subject" />
      <asp:BoundField DataField="Status_Name" HeaderText="Status" />
      <asp:BoundField DataField="Assigned_To" HeaderText="Assigned To" />
    </Columns>
  </asp:GridView>
</form></body></html>
