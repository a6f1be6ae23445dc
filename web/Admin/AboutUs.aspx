<%@ Page Language="C#" Inherits="Admin_AboutUs" %>
<html>
<head runat="server"><title>About Us</title></head>
<body><form id="form1" runat="server">
  <asp:Image ID="Image1" runat="server" />
  <asp:Label ID="Label1" runat="server" />
  <asp:Label ID="lblProductName" runat="server" />
  <asp:Label ID="Label2" runat="server" />
  <asp:Label ID="lblVersion" runat="server" />
  <asp:Label ID="Label3" runat="server" />
  <asp:Label ID="lblRegisteredTo" runat="server" />
  <asp:Label ID="Label4" runat="server" />
  <asp:Label ID="lblLatestUpdate" runat="server" />
  <asp:Label ID="Label5" runat="server" />
  <asp:Label ID="lblLastUpdated" runat="server" />
  <asp:Label ID="Label6" runat="server" />
  <asp:Label ID="No_OF_Licence" runat="server" />
  <asp:Label ID="Label9" runat="server" />
  <asp:Label ID="IVR_BLASTING" runat="server" />
  <asp:Label ID="Label12" runat="server" />
  <asp:Label ID="App_Agent_Licence" runat="server" />
  <asp:Label ID="Label13" runat="server" />
  <asp:Label ID="APP_USER_LICENCE" runat="server" />
  <asp:Label ID="Label8" runat="server" />
  <asp:Label ID="Register_On" runat="server" />
  <asp:Label ID="Label7" runat="server" />
  <asp:Label ID="Register_UpTo" runat="server" />
  <asp:Label ID="Label10" runat="server" />
  <asp:Label ID="SW_Modules" runat="server" />
  <asp:Label ID="Label11" runat="server" />
  <asp:Label ID="clientName" runat="server" />
  <asp:Label ID="Label14" runat="server" />
  <asp:Label ID="Working_Status" runat="server" />
  <asp:Label ID="Label15" runat="server" />
  <asp:Label ID="SoftwareMode" runat="server" />
  <asp:Label ID="Label16" runat="server" />
  <asp:Label ID="IVR_Channel" runat="server" />
  <asp:Label ID="Label17" runat="server" />
  <asp:Label ID="omni_licence" runat="server" />
  <asp:Label ID="Label18" runat="server" />
  <asp:Label ID="db_Encryption" runat="server" />
  <asp:Label ID="lblMsg" runat="server" />
  <asp:TextBox ID="TextBox1" runat="server" />
  <asp:Button ID="Button1" runat="server" Text="Check Online" OnClick="Button1_Click" />
</form></body>
</html>
