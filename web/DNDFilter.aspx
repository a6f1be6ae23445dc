<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="DNDFilter" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
    <asp:Label ID="SAN_API_EMAIL_ID" runat="server" Visible="false" />
    <asp:Label ID="SAN_API_KEY" runat="server" Visible="false" />
    <asp:Label ID="SAN_DND_API" runat="server" Visible="false" />
    <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
    <asp:DropDownList ID="sCampaign_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlFileName_SelectedIndexChanged" />
    <asp:DropDownList ID="File_Status" runat="server"><asp:ListItem>All</asp:ListItem><asp:ListItem>Active</asp:ListItem><asp:ListItem>Inactive</asp:ListItem></asp:DropDownList>
    <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
    <asp:ImageButton ID="imgBtnCampaign" runat="server" OnClick="imgBtnCampaign_Click" />
    <asp:GridView ID="gvFileName" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvFileName_RowDataBound">
      <Columns>
        <asp:TemplateField>
          <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox ID="isActive" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
          <HeaderTemplate><asp:CheckBox ID="chkSelectAllForDelete" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllForDelete_CheckedChanged" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox ID="Mark_For_Deletion" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
          <HeaderTemplate><asp:CheckBox ID="chkSelectAllForRetain_CallBack" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllForRetain_CallBack_CheckedChanged" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox ID="Retain_CallBack" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="FILE_NAME" HeaderText="File Name" />
        <asp:BoundField DataField="TotalRecords" HeaderText="Total Records" />
        <asp:BoundField DataField="LastUpdate" HeaderText="Last DND Update" />
        <asp:TemplateField>
          <ItemTemplate><asp:Button ID="btnFilter" runat="server" Text="Filter" CommandArgument='<%# Eval("File_Id") %>' OnClick="btnFilter_Click" /></ItemTemplate>
        </asp:TemplateField>
      </Columns>
    </asp:GridView>
</asp:Content>
