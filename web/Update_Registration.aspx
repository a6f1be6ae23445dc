<%@ Page Language="C#" Inherits="Update_Registration" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title>Registration</title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Panel ID="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></asp:Panel>
  <asp:Panel ID="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /></asp:Panel>
  <asp:Label ID="lblRegistrationNo" runat="server" />
  <asp:TextBox ID="Client_Name" runat="server" />
  <asp:TextBox ID="Max_Agent" runat="server" />
  <asp:DropDownList ID="SW_Modules" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem></asp:DropDownList>
  <asp:DropDownList ID="isDemo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="isDemo_SelectedIndexChanged">
    <asp:ListItem Value="1">Demo</asp:ListItem><asp:ListItem Value="2">Full</asp:ListItem><asp:ListItem Value="3">Rental</asp:ListItem>
  </asp:DropDownList>
  <asp:Label ID="AmcUptoLabel" runat="server" Text="Demo Upto" />
  <asp:TextBox ID="AMC_Upto" runat="server" />
  <asp:TextBox ID="Start_Date" runat="server" />
  <asp:TextBox ID="Software_Key" runat="server" />
  <asp:CheckBox ID="IVRBlasting_On" runat="server" />
  <asp:TextBox ID="ivr_channel" runat="server" />
  <asp:TextBox ID="omni_licence" runat="server" />
  <asp:CheckBox ID="ESP" runat="server" />
  <asp:CheckBox ID="Enable_Encryption" runat="server" />
  <asp:GridView ID="gvFeatures" runat="server" AutoGenerateColumns="false">
    <Columns>
      <asp:BoundField DataField="Menu_Type" /><asp:BoundField DataField="Menu_Name" />
      <asp:TemplateField><ItemTemplate><asp:CheckBox ID="RegisteredModule" runat="server" Checked='<%# Convert.ToBoolean(Eval("RegisteredModule")) %>' ToolTip='<%# Eval("Form_Id") %>' /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:GridView ID="gvReports" runat="server" AutoGenerateColumns="false">
    <Columns>
      <asp:BoundField DataField="Report_Type" /><asp:BoundField DataField="Report_Name" />
      <asp:TemplateField><ItemTemplate><asp:CheckBox ID="Report_Status" runat="server" Checked='<%# Convert.ToString(Eval("Report_Status")) == "True" %>' ToolTip='<%# Eval("Auto_SrNo") %>' /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:ImageButton ID="ImageButton12" runat="server" OnClick="ImageButton12_Click" />
  <asp:Panel ID="pnlPassword" runat="server">
    <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
    <asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
    <asp:Button ID="btnConfirmCancel" runat="server" Text="Cancel" OnClick="btnConfirmCancel_Click" />
  </asp:Panel>
  <asp:Button ID="btnPopup" runat="server" style="display:none" />
  <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="btnPopup" PopupControlID="pnlPassword" />
</form></body></html>
