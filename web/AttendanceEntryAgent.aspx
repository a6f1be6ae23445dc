<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="AttendanceEntryAgent" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnReset" runat="server" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
      <asp:DropDownList ID="Group_Id" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Group_Id_SelectedIndexChanged" />
      <asp:DropDownList ID="Agent_Name" runat="server" />
    </ContentTemplate></asp:UpdatePanel>
    <asp:TextBox ID="Attendance_Date" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Attendance_Date" ErrorMessage="Value Required!" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
    <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="Attendance_Date" Format="dd/MM/yyyy" />
    <asp:TextBox ID="To_Date" runat="server" />
    <cc1:CalendarExtender ID="To_Date_CalendarExtender" runat="server" TargetControlID="To_Date" Format="dd/MM/yyyy" />
    <asp:Button ID="btnQuery" runat="server" Text="Query" OnClick="btnQuery_Click" />
    <asp:SqlDataSource ID="sdsAttendanceType" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT Attendance_Type_Id, Attendance_Type FROM Attendance_Type_Master ORDER BY Attendance_Type" />
    <asp:GridView ID="gvAttendanceEntry" runat="server" AutoGenerateColumns="false" OnDataBound="gvAttendanceEntry_DataBound">
      <Columns>
        <asp:BoundField DataField="Attendace_Date" HeaderText="Date" />
        <asp:TemplateField>
          <HeaderTemplate>
            <asp:DropDownList ID="Attendance_Type_All" runat="server" AutoPostBack="true" AppendDataBoundItems="true" DataSourceID="sdsAttendanceType" DataValueField="Attendance_Type_Id" DataTextField="Attendance_Type" OnSelectedIndexChanged="Attendance_Type_All_SelectedIndexChanged"><asp:ListItem Value="0">--Select--</asp:ListItem></asp:DropDownList>
          </HeaderTemplate>
          <ItemTemplate>
            <asp:DropDownList ID="Attendance_Type" runat="server" AppendDataBoundItems="true" DataSourceID="sdsAttendanceType" DataValueField="Attendance_Type_Id" DataTextField="Attendance_Type" SelectedValue='<%# Eval("Attendance_Type") %>'><asp:ListItem Value="0">--Select--</asp:ListItem></asp:DropDownList>
            <asp:TextBox ID="Note" runat="server" Text='<%# Eval("Note") %>' />
          </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LogIn_Date" HeaderText="Log In" />
        <asp:BoundField DataField="LogOut_Date" HeaderText="Log Out" />
        <asp:BoundField DataField="Duration" HeaderText="Duration" />
      </Columns>
    </asp:GridView>
    <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>
