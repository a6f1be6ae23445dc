<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="MergeFile" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblAddRight" runat="server" Visible="false" />
<asp:Label ID="lblEditRight" runat="server" Visible="false" />
<asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged1" />
<asp:DropDownList ID="Campaign_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged1" />
<asp:ListBox ID="FileName_From" runat="server" SelectionMode="Multiple" />
<asp:DropDownList ID="FileName_To" runat="server" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
</asp:Content>
