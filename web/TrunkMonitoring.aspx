<%@ Page Language="C#" Inherits="TrunkMonitoring" MasterPageFile="~/Administrator/MasterPage.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Label1" runat="server" /><asp:Label ID="Label2" runat="server" /><asp:Label ID="Label3" runat="server" />
    <asp:ListBox ID="Process_Name" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
    <asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" />
    <asp:TextBox ID="PRI_No_From" runat="server" /><asp:TextBox ID="PRI_No_To" runat="server" />
    <asp:TextBox ID="Extention_No_From" runat="server" /><asp:TextBox ID="Extention_No_To" runat="server" />
    <asp:TextBox ID="DID_No" runat="server" /><asp:TextBox ID="Caller_Id" runat="server" />
    <asp:DropDownList ID="Trunk_Group" runat="server" />
    <asp:RadioButtonList ID="Call_Status" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Free</asp:ListItem><asp:ListItem>Busy</asp:ListItem></asp:RadioButtonList>
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    <asp:Label ID="lblCurrentPosition" runat="server" /><asp:Label ID="lblRowId" runat="server" /><asp:Label ID="lblMode" runat="server" />
    <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>
