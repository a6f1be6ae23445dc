<%@ Page Language="C#" Inherits="Escort_ATLEnquiryCapturingForm" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Label ID="Label1" runat="server" /><asp:TextBox ID="txtcustname" runat="server" />
  <asp:Label ID="Label10" runat="server" /><asp:TextBox ID="txtcustno" runat="server" AutoPostBack="true" OnTextChanged="txtcustno_TextChanged" />
  <asp:Label ID="Label2" runat="server" /><asp:TextBox ID="txtrefreename" runat="server" />
  <asp:Label ID="Label3" runat="server" /><asp:TextBox ID="txtrefreeno" runat="server" />
  <asp:Label ID="Label4" runat="server" /><asp:DropDownList ID="ddlstate" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlstate_SelectedIndexChanged" />
  <asp:Label ID="Label5" runat="server" /><asp:DropDownList ID="ddldistrict" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddldistrict_SelectedIndexChanged" />
  <asp:Label ID="Label6" runat="server" /><asp:DropDownList ID="ddltehshil" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddltehshil_SelectedIndexChanged" />
  <asp:Label ID="Label7" runat="server" /><asp:DropDownList ID="ddlvillage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlvillage_SelectedIndexChanged" />
  <asp:HiddenField ID="hiddnVillage_ID" runat="server" />
  <asp:Label ID="Label11" runat="server" /><asp:DropDownList ID="ddlmodelinterested" runat="server" />
  <asp:Button ID="btnsave" runat="server" Text="Save" OnClick="btnsave_Click" />
  <asp:Label ID="lblerror" runat="server" />
  <asp:Label ID="lblsuccess" runat="server" />
</form>
</body>
</html>
