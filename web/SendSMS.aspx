<%@ Page Language="C#" Inherits="SendSMS" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Label ID="lblMessage" runat="server" />
  <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
    <Columns>
      <asp:BoundField DataField="Field_Description" HeaderText="Field" />
      <asp:BoundField DataField="Field_Value" HeaderText="Phone No" />
      <asp:BoundField DataField="Field_Value_Hid" HeaderText="Phone No" />
      <asp:TemplateField HeaderText="Send"><ItemTemplate>
        <asp:CheckBox ID="chkSend_SMS" runat="server" Checked='<%# Eval("Send_SMS") %>' />
        <asp:Label ID="lblPhone" runat="server" Text='<%# Eval("Field_Value") %>' Visible="false" />
      </ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:TextBox ID="OtherPhone_No" runat="server" />
  <asp:RadioButtonList ID="MessageType" runat="server">
    <asp:ListItem Selected="True">SMS</asp:ListItem><asp:ListItem>WhatsApp</asp:ListItem>
  </asp:RadioButtonList>
  <asp:DropDownList ID="SMS_Template" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SMS_Template_SelectedIndexChanged" />
  <asp:Label ID="Label2" runat="server" />
  <asp:TextBox ID="Schedule_Date" runat="server" />
  <cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="Schedule_Date" Format="dd/MM/yyyy" />
  <asp:DropDownList ID="Schedule_Time_Hr" runat="server">
    <asp:ListItem>00</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>23</asp:ListItem>
  </asp:DropDownList>
  <asp:DropDownList ID="Schedule_Time_MM" runat="server">
    <asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem>
  </asp:DropDownList>
  <asp:CheckBox ID="IsSendScheduleSMS" runat="server" />
  <asp:TextBox ID="SMSMessage" runat="server" TextMode="MultiLine" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="SMSMessage" ErrorMessage="Value Required!" />
  <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
  <asp:FileUpload ID="FileUpload1" runat="server" />
  <asp:HyperLink ID="lnkattachement" runat="server" />
  <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
  <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" />
  <asp:ImageButton ID="btnWhatsap" runat="server" OnClick="btnWhatsap_Click" CausesValidation="false" />
</form></body></html>
