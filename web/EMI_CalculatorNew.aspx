<%@ Page Language="C#" Inherits="EMI_CalculatorNew" %>
<html><body><form id="form1" runat="server">
<div id="alertError" runat="server"></div><span id="Errorlbl" runat="server"></span>
<asp:TextBox ID="txtamount" runat="server" /><asp:DropDownList ID="DDinterest" runat="server" />
<asp:DropDownList ID="DDTenure" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>36</asp:ListItem></asp:DropDownList>
<asp:LinkButton ID="Find_EmiSearch" runat="server" Text="Find" OnClick="Find_EmiSearch_Click" /><asp:LinkButton ID="Reset" runat="server" Text="Reset" OnClick="Reset_Click" />
<div id="Grid" runat="server"><asp:GridView ID="grdbreakup" runat="server" />
<asp:Label ID="lblExtrapay" runat="server" /><asp:Label ID="lblsimInterest" runat="server" /><asp:Label ID="lblemi" runat="server" /><asp:Label ID="lblirrmonth" runat="server" /><asp:Label ID="lblirryear" runat="server" />
<asp:Label ID="lbldate" runat="server" /><asp:Label ID="lblstax" runat="server" /><asp:Label ID="lblflexprofees" runat="server" /><asp:Label ID="lblflexgst" runat="server" /><asp:Label ID="lblflextotalfee" runat="server" />
<asp:Label ID="lbltotalflexamt" runat="server" /><asp:Label ID="lblencashprocfee" runat="server" /><asp:Label ID="lblencashgst" runat="server" /><asp:Label ID="lblencashtotalfee" runat="server" /><asp:Label ID="lblencashtotalamt" runat="server" /></div>
</form></body></html>
