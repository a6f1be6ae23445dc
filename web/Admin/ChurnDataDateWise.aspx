<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_ChurnDataDateWise" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlCampaign" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlProcessFieldFrom" runat="server" />
  <asp:DropDownList ID="ddlProcessFieldTo" runat="server" />
  <asp:DropDownList ID="ddlfile" runat="server" />
  <asp:TextBox ID="Start_Time" runat="server" />
  <asp:TextBox ID="To_Time" runat="server" />
  <asp:TextBox ID="NoOfAttempts" runat="server" />
  <asp:Button ID="btnCallAgain" runat="server" Text="Call Again" OnClick="btnCallAgain_Click" />
  <asp:Button ID="btnStopCalling" runat="server" Text="Stop Calling" OnClick="btnCallAgain_Click" />
  <asp:Button ID="btnStartCalling" runat="server" Text="Start Calling" OnClick="btnCallAgain_Click" />
</asp:Content>
