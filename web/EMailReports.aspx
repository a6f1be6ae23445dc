<%@ Page Language="C#" Inherits="EMailReports" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title></title></head><body><form runat="server">
  <asp:ScriptManager runat="server" />
  <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
  <asp:TextBox ID="Log_Date_From" runat="server" /><asp:DropDownList ID="Log_Date_FromHH" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Log_Date_FromMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
  <asp:TextBox ID="Log_Date_To" runat="server" /><asp:DropDownList ID="Log_Date_ToHH" runat="server"><asp:ListItem>23</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Log_Date_ToMM" runat="server"><asp:ListItem>59</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
  <asp:DropDownList ID="Account_Id" runat="server" /><asp:TextBox ID="Email_To" runat="server" /><asp:TextBox ID="Email_Subject" runat="server" />
  <asp:DropDownList ID="Delivery_Status" runat="server" /><asp:DropDownList ID="User_Name" runat="server" />
  <asp:CheckBox ID="IsDateWise" runat="server" />
  <asp:RadioButtonList ID="rdoReportType" runat="server"><asp:ListItem>User</asp:ListItem><asp:ListItem>Details</asp:ListItem><asp:ListItem>Summary</asp:ListItem><asp:ListItem>Status</asp:ListItem></asp:RadioButtonList>
  <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
  <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" />
  <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
  <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
  <asp:ImageButton ID="refreshButton" runat="server" OnClick="refreshButton_Click" />
  <asp:ImageButton ID="ResendEmail" runat="server" OnClick="ResendEmail_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server">
    <cc1:TabPanel runat="server"><ContentTemplate>
      <asp:GridView ID="gvEmail" runat="server" OnRowCreated="gvEmail_RowCreated" AutoGenerateColumns="false">
        <Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkDeliveryStatus" runat="server" CommandArgument='<%# Eval("Log_Id") %>' OnClick="lnkDeliveryStatus_Click" /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView></ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel runat="server"><ContentTemplate><asp:GridView ID="gvSendEmail" runat="server" /></ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel runat="server"><ContentTemplate>
      <asp:GridView ID="gvOutboxEmail" runat="server">
        <Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Text='<%# Eval("Log_Id") %>' /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView></ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
  <asp:Panel ID="pnlStatus" runat="server">
    <asp:Label ID="lblSrNo" runat="server" /><asp:Label ID="lblToEMail" runat="server" /><asp:Label ID="lblFromEMail" runat="server" /><asp:Label ID="lblSubject" runat="server" />
    <asp:Label ID="lblStatus" runat="server" /><asp:Label ID="lblUserName" runat="server" /><asp:Label ID="lblDate" runat="server" /><asp:Literal ID="ltrMessage" runat="server" />
  </asp:Panel>
  <asp:Button ID="btnHidden" runat="server" />
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnHidden" PopupControlID="pnlStatus" />
</form></body></html>
