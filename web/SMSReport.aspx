<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.master" Inherits="SMSReport" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<cc1:TabContainer ID="TabContainer1" runat="server">
  <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="All SMS"><ContentTemplate>
    <asp:TextBox ID="FromDateAllSMS" runat="server" /><asp:DropDownList ID="FromhhAllSMS" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="FrommmAllSMS" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="ToDateAllSMS" runat="server" /><asp:DropDownList ID="TohhAllSMS" runat="server"><asp:ListItem>23</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList><asp:DropDownList ID="TommAllSMS" runat="server"><asp:ListItem>59</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
    <cc1:CalendarExtender ID="CalendarExtender3" runat="server" TargetControlID="FromDateAllSMS" /><cc1:CalendarExtender ID="CalendarExtender4" runat="server" TargetControlID="ToDateAllSMS" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="FromDateAllSMS" ValidationGroup="all" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="RequiredFieldValidator1" />
    <asp:TextBox ID="Phone_NoAllSMS" runat="server" />
    <asp:Button ID="btnSubmitAllSMS" runat="server" Text="Submit" ValidationGroup="all" OnClick="btnSubmitAllSMS_Click" />
    <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" /><asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" /><asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
    <asp:GridView ID="gvSMS" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="50" OnRowCreated="gvSMS_RowCreated" OnSelectedIndexChanging="gvSMS_SelectedIndexChanging" OnPageIndexChanging="gvSMS_PageIndexChanging"><Columns><asp:BoundField DataField="Phone_No" HeaderText="Phone No" /><asp:BoundField DataField="Log_Date" HeaderText="Date" /><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkDeliveryStatus" runat="server" Text='<%# Eval("Delivery_Status") %>' CommandArgument='<%# Eval("Log_Id") %>' OnClick="lnkDeliveryStatus_Click" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="User_Name" HeaderText="User" /></Columns></asp:GridView>
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="ShowDetails" />
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Sent"><ContentTemplate>
    <asp:TextBox ID="FromDateSent" runat="server" /><asp:DropDownList ID="FromhhSent" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="FrommmSent" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="ToDateSent" runat="server" /><asp:DropDownList ID="TOhhSent" runat="server"><asp:ListItem>23</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList><asp:DropDownList ID="TommSent" runat="server"><asp:ListItem>59</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
    <cc1:CalendarExtender ID="CalendarExtender5" runat="server" TargetControlID="FromDateSent" /><cc1:CalendarExtender ID="CalendarExtender6" runat="server" TargetControlID="ToDateSent" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="FromDateSent" ValidationGroup="sent" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender4" runat="server" TargetControlID="RequiredFieldValidator2" />
    <asp:TextBox ID="Phone_NoSent" runat="server" />
    <asp:Button ID="btnSubmitSent" runat="server" Text="Submit" ValidationGroup="sent" OnClick="btnSubmitSent_Click" />
    <asp:ImageButton ID="printButton1" runat="server" OnClick="printButton_Click" /><asp:ImageButton ID="printExcel1" runat="server" OnClick="printExcel_Click" /><asp:ImageButton ID="printWord1" runat="server" OnClick="printWord_Click" />
    <asp:GridView ID="gvSentSMS" runat="server" AutoGenerateColumns="false"><Columns><asp:BoundField DataField="Phone_No" HeaderText="Phone No" /><asp:BoundField DataField="Log_Date" HeaderText="Date" /><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkDeliveryStatus" runat="server" Text='<%# Eval("Delivery_Status") %>' CommandArgument='<%# Eval("Log_Id") %>' OnClick="lnkDeliveryStatus_Click" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="User_Name" HeaderText="User" /></Columns></asp:GridView>
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Outbox"><ContentTemplate>
    <asp:TextBox ID="FromDateOut" runat="server" /><asp:DropDownList ID="FromhhOut" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="FrommmOut" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="ToDateOut" runat="server" /><asp:DropDownList ID="TOhhOut" runat="server"><asp:ListItem>23</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList><asp:DropDownList ID="TommOut" runat="server"><asp:ListItem>59</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
    <cc1:CalendarExtender ID="CalendarExtender7" runat="server" TargetControlID="FromDateOut" /><cc1:CalendarExtender ID="CalendarExtender8" runat="server" TargetControlID="ToDateOut" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidatorOUT" runat="server" ControlToValidate="FromDateOut" ValidationGroup="out" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender5" runat="server" TargetControlID="RequiredFieldValidatorOUT" />
    <asp:TextBox ID="Phone_NoOut" runat="server" />
    <asp:Button ID="btnSubmitOut" runat="server" Text="Submit" ValidationGroup="out" OnClick="btnSubmitOut_Click1" />
    <asp:ImageButton ID="printButton2" runat="server" OnClick="printButton_Click" /><asp:ImageButton ID="printExcel2" runat="server" OnClick="printExcel_Click" /><asp:ImageButton ID="printWord2" runat="server" OnClick="printWord_Click" /><asp:ImageButton ID="ResendSMS" runat="server" OnClick="ResendSMS_Click" /><asp:ImageButton ID="refreshButton2" runat="server" OnClick="refreshButton_Click" />
    <asp:GridView ID="gvOutboxSMS" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Text='<%# Eval("Log_Id") %>' /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="Phone_No" HeaderText="Phone No" /><asp:BoundField DataField="Log_Date" HeaderText="Date" /><asp:BoundField DataField="Delivery_Status" HeaderText="Status" /></Columns></asp:GridView>
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Summary"><ContentTemplate>
    <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="Process_Name" Operator="NotEqual" ValueToCompare="--Select--" ValidationGroup="s" />
    <asp:DropDownList ID="Campaign_Name" runat="server"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
    <asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="Campaign_Name" Operator="NotEqual" ValueToCompare="" ValidationGroup="s" />
    <asp:TextBox ID="FromDate" runat="server" /><asp:DropDownList ID="Fromhh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Frommm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="ToDate" runat="server" /><asp:DropDownList ID="Tohh" runat="server"><asp:ListItem>23</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Tomm" runat="server"><asp:ListItem>59</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
    <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="FromDate" /><cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="ToDate" />
    <asp:TextBox ID="Phone_No" runat="server" />
    <asp:DropDownList ID="Branch_Name" runat="server" />
    <asp:DropDownList ID="Delivery_Status" runat="server" />
    <asp:DropDownList ID="User_Name" runat="server"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
    <asp:RadioButtonList ID="rdoReportType" runat="server"><asp:ListItem Selected="True">User</asp:ListItem><asp:ListItem>Branch</asp:ListItem><asp:ListItem>Details</asp:ListItem><asp:ListItem>Status</asp:ListItem></asp:RadioButtonList>
    <asp:RadioButtonList ID="rdoDateWise" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem Selected="True">No</asp:ListItem></asp:RadioButtonList>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" ValidationGroup="s" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" CausesValidation="false" OnClick="btnReset_Click" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator1" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator2" />
  </ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
<asp:Label ID="lblCurrentPosition" runat="server" Visible="false" /><asp:Label ID="lblRowId" runat="server" Visible="false" /><asp:Label ID="lblMode" runat="server" Visible="false" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="ShowDetails" runat="server">
  <asp:ImageButton ID="ImageButton13" runat="server" />
  <asp:Label ID="lblSrNo" runat="server" /><asp:Label ID="lblProcess" runat="server" /><asp:Label ID="lblPhoneNo" runat="server" /><asp:Label ID="lblUserName" runat="server" />
  <asp:Label ID="lblDate" runat="server" /><asp:Label ID="lblBranch" runat="server" /><asp:Label ID="lblDeliveryStatus" runat="server" /><asp:Label ID="lblMessage" runat="server" />
</div>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
