<%@ Page Language="C#" Inherits="CaseAssigment" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:DropDownList ID="ddlProcess_Id" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_Id_SelectedIndexChanged" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlProcess_Id" Display="None" ErrorMessage="Process required." />
  <cc1:ValidatorCalloutExtender ID="RequiredFieldValidator1_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator1" />
  <asp:TextBox ID="Master_Id" runat="server" />
  <asp:TextBox ID="Phone_No" runat="server" />
  <asp:TextBox ID="Assigned_On_Date" runat="server" />
  <cc1:CalendarExtender ID="Assigned_On_Date_CalendarExtender" runat="server" TargetControlID="Assigned_On_Date" Format="dd/MM/yyyy" />
  <asp:TextBox ID="Assigned_To_Date" runat="server" />
  <cc1:CalendarExtender ID="Assigned_To_Date_CalendarExtender" runat="server" TargetControlID="Assigned_To_Date" Format="dd/MM/yyyy" />
  <asp:RadioButtonList ID="rdoClosed" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Open</asp:ListItem><asp:ListItem>Closed</asp:ListItem></asp:RadioButtonList>
  <asp:DropDownList ID="ddlUsers" runat="server" />
  <asp:RadioButtonList ID="rdoAssigned" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Assigned</asp:ListItem><asp:ListItem>Not Assigned</asp:ListItem></asp:RadioButtonList>
  <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
  <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
  <asp:Button ID="btnReset" runat="server" Text="Reset" CausesValidation="false" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:Panel ID="Panel1" runat="server">
  <asp:GridView ID="gvSearchResult" runat="server" AllowSorting="true" OnSorting="gvSearchResult_Sorting">
    <Columns>
      <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandArgument='<%# Eval("Master_Id") %>' ToolTip='<%# Eval("Phone_No") %>' Text="Assign" OnClick="btnEdit_Click" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  </asp:Panel>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="1" />
  <asp:Label ID="lblRowId" runat="server" Text="0" />
  <asp:Label ID="lblMode" runat="server" />
  <asp:Label ID="lblAddRight" runat="server" />
  <asp:Label ID="lblEditRight" runat="server" />
  <asp:Label ID="lblDelRight" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
