<%@ Page Language="C#" Inherits="PreviewDialing" %>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
  <table id="SoftwareBackColor" runat="server"><tr><td>
    <asp:HiddenField ID="HiddenField2" runat="server" />
    <asp:CheckBox ID="Hide_Phone_No" runat="server" Visible="false" />
    <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder2" runat="server" />
    <asp:CheckBox ID="chkMasterDataOnly" runat="server" Text="Master Data Only" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Button ID="imgBtnNewLead" runat="server" Text="New Lead" OnClick="imgBtnNewLead_Click" />
    <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
    <asp:CheckBox ID="AutoRefresh" runat="server" AutoPostBack="true" OnCheckedChanged="AutoRefresh_CheckedChanged" />
    <asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
    <asp:GridView ID="gvSearchResults" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvNeedToCall_RowDataBound">
      <Columns><asp:TemplateField HeaderText="Sr" /><asp:TemplateField /></Columns>
    </asp:GridView>
    <asp:GridView ID="gvFollowUp" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvFollowUp_RowDataBound">
      <Columns><asp:TemplateField HeaderText="Sr" /><asp:TemplateField /></Columns>
    </asp:GridView>
    <asp:GridView ID="dgvLatestViewed" runat="server" AutoGenerateColumns="false" />
  </td></tr></table>
</form>
