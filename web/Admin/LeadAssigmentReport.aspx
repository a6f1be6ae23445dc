<%@ Page Language="C#" Inherits="LeadAssigmentReport" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Label1" runat="server" Text="Lead Assigment" />
    <asp:Label ID="Label2" runat="server" Text="Process" />
    <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="Process_Name" Operator="NotEqual" ValueToCompare="--Select--" />
    <asp:DropDownList ID="Disposition_Name" runat="server"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
    <asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" />
    <asp:ListBox ID="Agent_Name" runat="server" SelectionMode="Multiple" />
    <asp:TextBox ID="From_Date" runat="server" />
    <cc1:CalendarExtender ID="From_Date_CalendarExtender" runat="server" TargetControlID="From_Date" Format="dd/MM/yyyy" />
    <asp:DropDownList ID="ddlFromhh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlfrommm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="To_Date" runat="server" />
    <cc1:CalendarExtender ID="To_Date_CalendarExtender" runat="server" TargetControlID="To_Date" Format="dd/MM/yyyy" />
    <asp:DropDownList ID="ddltohh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlTomm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" CausesValidation="false" />
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Label ID="Label21" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
  <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
