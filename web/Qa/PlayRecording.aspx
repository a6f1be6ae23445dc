<%@ Page Language="C#" Inherits="Qa_PlayRecording" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head1" runat="server"><title>Recording</title></head>
<body>
  <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Label ID="WaveFileAddress" runat="server" Visible="false" />
    <asp:Panel ID="Panel1" runat="server">
      <asp:Label ID="lblItem" runat="server" />
      <asp:ImageButton ID="ImageButton2" runat="server" />
      <asp:GridView ID="GridView3" runat="server" />
    </asp:Panel>
    <cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="lblItem" PopupControlID="Panel1" />
  </form>
</body>
</html>
