<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="UpdateDisposition" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:Label ID="processname" runat="server" Visible="false" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlCampaign" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCampaign_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
  <asp:DropDownList ID="ddlSign" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>!=</asp:ListItem></asp:DropDownList>
  <asp:DropDownList ID="ddlLastDisposition" runat="server"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
  <asp:DropDownList ID="Attempts_Operator" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>&gt;</asp:ListItem><asp:ListItem>&lt;</asp:ListItem></asp:DropDownList>
  <asp:TextBox ID="No_of_Attempts" runat="server" />
  <asp:TextBox ID="txtNoofRecords" runat="server" />
  <asp:CheckBox ID="chkDisplayAll" runat="server" />
  <asp:TextBox ID="calldateFrom" runat="server" /><asp:DropDownList ID="fromHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="fromMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
  <asp:TextBox ID="calldateTo" runat="server" /><asp:DropDownList ID="toHr" runat="server"><asp:ListItem>23</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList><asp:DropDownList ID="toMm" runat="server"><asp:ListItem>59</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
  <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
  <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
  <asp:GridView ID="GridView1" runat="server">
    <Columns><asp:TemplateField>
      <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
      <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" AutoPostBack="true" ToolTip='<%# Eval("SrNo") %>' OnCheckedChanged="CheckBox1_CheckedChanged" /></ItemTemplate>
    </asp:TemplateField></Columns>
  </asp:GridView>
  <asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
  <asp:DropDownList ID="ddlDisposition" runat="server"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
  <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
  <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
  <asp:Button ID="btnInsert" runat="server" Text="Insert" OnClick="btnInsert_Click" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
