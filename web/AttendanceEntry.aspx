<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="AttendanceEntry" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
  <asp:ListBox ID="Group_Id" runat="server" SelectionMode="Multiple" />
  <asp:TextBox ID="Attendance_Date" runat="server" />
  <asp:Button ID="btnQuery" runat="server" Text="Query" OnClick="btnQuery_Click" />
  <asp:SqlDataSource ID="sdsAttendanceType" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT Attendance_Type_Id, Attendance_Type FROM Attendance_Type_Master ORDER BY Attendance_Type" />
  <asp:GridView ID="gvAttendanceEntry" runat="server" AutoGenerateColumns="false" OnDataBound="gvAttendanceEntry_DataBound">
    <Columns>
      <asp:BoundField DataField="Emp_Code" HeaderText="Emp Code" />
      <asp:TemplateField>
        <HeaderTemplate>
          <asp:DropDownList ID="Attendance_Type_All" runat="server" AutoPostBack="true" AppendDataBoundItems="true" DataSourceID="sdsAttendanceType" DataValueField="Attendance_Type_Id" DataTextField="Attendance_Type" OnSelectedIndexChanged="Attendance_Type_All_SelectedIndexChanged"><asp:ListItem Value="0">--Select--</asp:ListItem></asp:DropDownList>
        </HeaderTemplate>
        <ItemTemplate>
          <asp:Label ID="Label1" runat="server" Text='<%# Eval("Agent_Name") %>' />
          <asp:DropDownList ID="Attendance_Type" runat="server" AppendDataBoundItems="true" DataSourceID="sdsAttendanceType" DataValueField="Attendance_Type_Id" DataTextField="Attendance_Type" SelectedValue='<%# Eval("Attendance_Type") %>'><asp:ListItem Value="0">--Select--</asp:ListItem></asp:DropDownList>
          <asp:TextBox ID="Note" runat="server" Text='<%# Eval("Note") %>' />
        </ItemTemplate>
      </asp:TemplateField>
      <asp:BoundField DataField="Group_Name" HeaderText="Group" />
      <asp:BoundField DataField="LogIn_Date" HeaderText="Log In" />
      <asp:BoundField DataField="LogOut_Date" HeaderText="Log Out" />
      <asp:BoundField DataField="Duration" HeaderText="Duration" />
    </Columns>
  </asp:GridView>
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
