<%@ Page Language="C#" Inherits="ChatHistory" EnableEventValidation="false" %>
<html><head runat="server"><title>Chat History</title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:DropDownList ID="ddlProcess" runat="server" />
  <asp:TextBox ID="txtFromDate" runat="server" />
  <asp:TextBox ID="txtToDate" runat="server" />
  <asp:TextBox ID="email_id" runat="server" />
  <asp:TextBox ID="phone_no" runat="server" />
  <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
  <asp:Button ID="btnToExcel" runat="server" Text="Excel" OnClick="btnToExcel_Click" />
  <asp:Repeater ID="rptmain" runat="server" OnItemDataBound="rptmain_ItemDataBound">
    <ItemTemplate>
      <div><asp:Label ID="logid" runat="server" Text='<%# Eval("log_id") %>' /> <%# Eval("SAN_Caller_Name") %> <%# Eval("Phone_No") %> <%# Eval("Start_Time") %> <%# Eval("CallStatus") %> <%# Eval("CallType") %> <%# Eval("Agent_Name") %> <%# Eval("Remarks") %>
        <asp:Repeater ID="rptInner" runat="server"><ItemTemplate><p><%# Eval("SendBy") %>: <%# Eval("msg") %></p></ItemTemplate></asp:Repeater>
      </div>
    </ItemTemplate>
  </asp:Repeater>
</form></body></html>
