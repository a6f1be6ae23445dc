<%@ Page Language="C#" Inherits="emi_calculator" %>
<html><body><form id="form1" runat="server">
<div id="alertError" runat="server"><span id="Errorlbl" runat="server"></span></div>
<asp:Label ID="Label1" runat="server" /><asp:TextBox ID="txtamount" runat="server" /><asp:Label ID="lblinter" runat="server" /><asp:DropDownList ID="DDinterest" runat="server" />
<asp:Label ID="Label2" runat="server" /><asp:DropDownList ID="DDTenure" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>36</asp:ListItem></asp:DropDownList>
<asp:LinkButton ID="Find_EmiSearch" runat="server" Text="Find" OnClick="Find_EmiSearch_Click" /><asp:LinkButton ID="Reset" runat="server" Text="Reset" OnClick="Reset_Click" />
<div id="Grid" runat="server">
<asp:Label ID="Label3" runat="server" /><asp:Label ID="lblsimInterest" runat="server" /><asp:Label ID="Label6" runat="server" /><asp:Label ID="lblemi" runat="server" /><asp:Label ID="Label7" runat="server" /><asp:Label ID="lblirrmonth" runat="server" />
<asp:Label ID="Label8" runat="server" /><asp:Label ID="lblirryear" runat="server" /><asp:Label ID="Label9" runat="server" /><asp:Label ID="lblassetreso" runat="server" /><asp:Label ID="Label10" runat="server" /><asp:Label ID="lbldate" runat="server" />
<asp:Label ID="Label11" runat="server" /><asp:Label ID="lblstax" runat="server" /><asp:Label ID="Label5" runat="server" /><asp:Label ID="lblprofees" runat="server" /><asp:Label ID="Label4" runat="server" /><asp:Label ID="lbltax" runat="server" />
<asp:Label ID="Label12" runat="server" /><asp:Label ID="lbltotalfee" runat="server" /><asp:GridView ID="grdbreakup" runat="server" /></div>
</form></body></html>
