<%@ Page Language="C#" Inherits="CaseDashboard" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:DropDownList ID="ddlProcess_Id" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_Id_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlProcess_Id" />
    <asp:TextBox ID="Master_Id" runat="server" />
    <asp:TextBox ID="Phone_No" runat="server" />
    <asp:TextBox ID="Assigned_On_Date" runat="server" />
    <cc1:CalendarExtender ID="Assigned_On_Date_CalendarExtender" runat="server" TargetControlID="Assigned_On_Date" Format="dd/MM/yyyy" />
    <asp:TextBox ID="Assigned_To_Date" runat="server" />
    <cc1:CalendarExtender ID="Assigned_To_Date_CalendarExtender" runat="server" TargetControlID="Assigned_To_Date" Format="dd/MM/yyyy" />
    <asp:RadioButtonList ID="rdoClosed" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Open</asp:ListItem><asp:ListItem>Closed</asp:ListItem></asp:RadioButtonList>
    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
    <asp:RadioButtonList ID="rdoAssigned" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Assigned</asp:ListItem><asp:ListItem>Not Assigned</asp:ListItem></asp:RadioButtonList>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" CausesValidation="false" />
    <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:Panel ID="Panel2" runat="server">
      <asp:GridView ID="gvSearchResult" runat="server">
        <Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="btnEdit" runat="server" Text="Edit" ToolTip='<%# Eval("Disposition") %>' CommandArgument='<%# Eval("Master_Id") %>' OnClick="btnEdit_Click" CausesValidation="false" /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView>
    </asp:Panel>
    <asp:Timer ID="Timer1" runat="server" Interval="60000" Enabled="false" OnTick="Timer1_Tick" />
    <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
