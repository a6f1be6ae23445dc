<%@ Page Language="C#" Inherits="Admin_FileReports" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
  <asp:Label ID="lblCurrentPosition" runat="server" /><asp:Label ID="lblRowId" runat="server" /><asp:Label ID="lblMode" runat="server" />
  <asp:DropDownList ID="ddlFromDate" runat="server"><asp:ListItem Value=">=">&gt;=</asp:ListItem></asp:DropDownList><asp:TextBox ID="From_Date" runat="server" />
  <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="From_Date" />
  <asp:DropDownList ID="DdlToDate" runat="server"><asp:ListItem Value="<=">&lt;=</asp:ListItem></asp:DropDownList><asp:TextBox ID="To_Date" runat="server" />
  <cc1:CalendarExtender ID="Calendarextender2" runat="server" TargetControlID="To_Date" />
  <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="To_Date" ControlToCompare="From_Date" />
  <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator1" />
  <asp:RadioButtonList ID="ReportType" runat="server"><asp:ListItem>Date Wise</asp:ListItem><asp:ListItem>Campaign Wise</asp:ListItem><asp:ListItem>File Wise</asp:ListItem><asp:ListItem>File Details</asp:ListItem></asp:RadioButtonList>
  <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
  <asp:ListBox ID="sCampaign_Name" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged" />
  <asp:ListBox ID="File_Name" runat="server" SelectionMode="Multiple" />
  <asp:RadioButtonList ID="File_Status" runat="server"><asp:ListItem>All</asp:ListItem><asp:ListItem>Active</asp:ListItem><asp:ListItem>Inactive</asp:ListItem></asp:RadioButtonList>
  <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
</asp:Content>
