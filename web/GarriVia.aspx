<%@ Page Language="C#" Inherits="GarriVia" %>
<html><head runat="server"><title>Vouchers</title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:TextBox ID="MobileNo" runat="server" />
<asp:TextBox ID="Email" runat="server" />
<asp:TextBox ID="CampaignCode" runat="server" />
<asp:TextBox ID="ExternalOrderID" runat="server" />
<asp:TextBox ID="VoucherNumber" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
<asp:ListBox ID="VoucherName" runat="server" />
<asp:ListBox ID="ddlStatus" runat="server" />
<asp:ListBox ID="ProgramName" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:TemplateField><ItemTemplate>
<asp:CheckBox ID="chkResend" runat="server" />
<asp:HiddenField ID="lblVoucherGuid" runat="server" Value='<%# Eval("VOUCHERGUID") %>' />
<asp:HiddenField ID="VOUCHERID" runat="server" Value='<%# Eval("VOUCHERID") %>' />
<asp:Label ID="lblSecondUrl" runat="server" Text='<%# Eval("secondUrl") %>' />
</ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="VOUCHERNAME" HeaderText="Voucher" />
<asp:BoundField DataField="VOUCHERNO" HeaderText="Voucher No" />
<asp:BoundField DataField="FACEVALUE" HeaderText="Value" />
<asp:BoundField DataField="STATUS" HeaderText="Status" />
<asp:BoundField DataField="DATE" HeaderText="Date" />
<asp:BoundField DataField="PROGRAMNAME" HeaderText="Program" />
<asp:BoundField DataField="NAME" HeaderText="Name" />
<asp:BoundField DataField="EMAILID" HeaderText="Email" />
<asp:BoundField DataField="EMAILSTATUS" HeaderText="Email Status" />
<asp:BoundField DataField="MOBILE" HeaderText="Mobile" />
<asp:BoundField DataField="SMSSTATUS" HeaderText="SMS Status" />
<asp:BoundField DataField="EXTERNALORDERID" HeaderText="Order Id" />
<asp:TemplateField><ItemTemplate>
<asp:TextBox ID="Remarks" runat="server" />
<asp:TextBox ID="ExpireDate" runat="server" />
<asp:DropDownList ID="Compflag" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Email</asp:ListItem><asp:ListItem>SMS</asp:ListItem><asp:ListItem>Both</asp:ListItem></asp:DropDownList>
<asp:Button ID="btnPostExtendExpiryVoucher" runat="server" Text="Extend" ToolTip='<%# Container.DataItemIndex %>' CommandArgument='<%# Eval("VOUCHERGUID") %>' OnClick="btnPostExtendExpiryVoucher_Click" />
<asp:Button ID="btnPostInvalidVoucher" runat="server" Text="Invalid" ToolTip='<%# Container.DataItemIndex %>' CommandArgument='<%# Eval("VOUCHERGUID") %>' OnClick="btnPostInvalidVoucher_Click" />
<asp:Button ID="btnPostResendVoucher" runat="server" Text="Resend" ToolTip='<%# Container.DataItemIndex %>' CommandArgument='<%# Eval("VOUCHERGUID") %>' OnClick="btnPostResendVoucher_Click" />
</ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:GridView ID="GridView2" runat="server" />
<textarea id="txtRemarks" runat="server"></textarea>
<asp:DropDownList ID="ddlComp" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Email</asp:ListItem><asp:ListItem>SMS</asp:ListItem><asp:ListItem>Both</asp:ListItem></asp:DropDownList>
<asp:Button ID="btnResendMultiple" runat="server" Text="Resend" OnClick="btnResendMultiple_Click" />
<asp:Button ID="btnCreateTicket" runat="server" Text="Ticket" OnClick="btnCreateTicket_Click" />
</form></body></html>
