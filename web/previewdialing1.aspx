<%@ Page Language="C#" Inherits="previewdialing1" %>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <table id="SoftwareBackColor" runat="server"><tr><td>
    <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder2" runat="server" />
    <asp:CheckBox ID="chkMasterDataOnly" runat="server" Text="Master Data Only" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Button ID="btnCreateCallingBatch" runat="server" Text="Create Calling Batch" OnClick="btnCreateCallingBatch_Click" />
    <asp:GridView ID="gvSearchResults" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvNeedToCall_RowDataBound">
      <Columns><asp:TemplateField>
        <HeaderTemplate><asp:CheckBox ID="SelectAll" runat="server" /></HeaderTemplate>
        <ItemTemplate><asp:CheckBox ID="SelectAll" runat="server" /></ItemTemplate>
      </asp:TemplateField></Columns>
    </asp:GridView>
    <asp:GridView ID="gvFollowUp" runat="server" AutoGenerateColumns="false" />
    <asp:GridView ID="dgvLatestViewed" runat="server" AutoGenerateColumns="false" />
  </td></tr></table>
</form>
