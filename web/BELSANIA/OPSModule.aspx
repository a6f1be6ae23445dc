<%@ Page Language="C#" Inherits="BELSANIA_OPSModule" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>OPS Module</title></head>
<body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:DropDownList ID="ddlsession" runat="server" />
  <asp:Button ID="btnsession" runat="server" Text="Start" OnClick="btnsession_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server">
    <cc1:TabPanel ID="pnl1" runat="server" HeaderText="OPS"><ContentTemplate>
      <asp:DropDownList ID="ddlprocess" runat="server" />
      <asp:DropDownList ID="ddlAgentName" runat="server" />
      <asp:TextBox ID="txtRegistrationno" runat="server" />
      <asp:DropDownList ID="ddlpaymentMode" runat="server" />
      <asp:TextBox ID="txtfromdate" runat="server" />
      <asp:TextBox ID="txtTodate" runat="server" />
      <asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" />
      <asp:Button ID="btnSreset" runat="server" Text="Reset" OnClick="btnSreset_Click" />
      <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
      <asp:DropDownList ID="ddltcorfe" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddltcorfe_SelectedIndexChanged">
        <asp:ListItem>--Select--</asp:ListItem><asp:ListItem>TC</asp:ListItem><asp:ListItem>FE</asp:ListItem>
      </asp:DropDownList>
      <asp:Label ID="lblreason" runat="server" Text="Reason" />
      <asp:DropDownList ID="ddlreason" runat="server">
        <asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Cash</asp:ListItem><asp:ListItem>Cheque</asp:ListItem>
      </asp:DropDownList>
      <asp:DropDownList ID="ddlpaging" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlpaging_SelectedIndexChanged">
        <asp:ListItem>10</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>50</asp:ListItem>
      </asp:DropDownList>
      <asp:Label ID="lbl1" runat="server" /> - <asp:Label ID="lbl3" runat="server" /> of <asp:Label ID="lbl4" runat="server" />
      <asp:GridView ID="grdAgentDetails" runat="server" OnRowDataBound="grdAgentDetails_RowDataBound">
        <Columns>
          <asp:TemplateField HeaderText="chk"><ItemTemplate><asp:CheckBox ID="chkfilestatus" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Registration"><ItemTemplate><%# Eval("Registration_No") %></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Payment"><ItemTemplate><%# Eval("Payment_Mode") %></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Status"><ItemTemplate><asp:DropDownList ID="ddlStatus" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Ok</asp:ListItem><asp:ListItem>Not Ok</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Remark"><ItemTemplate><asp:TextBox ID="txtRemarkAgent" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Agent1"><ItemTemplate><%# Eval("Agent1_Remark") %></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Cheque Dep. Date"><ItemTemplate><asp:TextBox ID="txtChkDDate" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Bank Voucher No"><ItemTemplate><asp:TextBox ID="txtBankVoucherNo" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Bank Status"><ItemTemplate><asp:DropDownList ID="ddlClearance" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Clear</asp:ListItem><asp:ListItem>Bounce</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Clearance Date"><ItemTemplate><asp:TextBox ID="txtClearanceDate" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Handover Date"><ItemTemplate><asp:TextBox ID="txtDocumentHandoverDate" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Handover To"><ItemTemplate><asp:TextBox ID="txthandoverto" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Handover Company"><ItemTemplate><asp:TextBox ID="txthandovercompany" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="64VB"><ItemTemplate><asp:TextBox ID="txtVBClearanceDate" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Dispatch Address"><ItemTemplate><asp:TextBox ID="txtPolicyDispatchAddress" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Dispatch PinCode"><ItemTemplate><asp:TextBox ID="txtPolicyDispatchPinCode" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Dispatch Date"><ItemTemplate><asp:TextBox ID="txtPolicyDispatchDate" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Courier/FE"><ItemTemplate><asp:DropDownList ID="txtCourier_fe" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Docket No"><ItemTemplate><asp:TextBox ID="txtDocketNumber" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Handover Date"><ItemTemplate><asp:TextBox ID="txtHandoverDate" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Handover Person"><ItemTemplate><asp:TextBox ID="txtHandoverPerosn" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Relation"><ItemTemplate><asp:TextBox ID="txtRelation" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Contact No"><ItemTemplate><asp:TextBox ID="txtContactNo" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Payment Details"><ItemTemplate><asp:Label ID="lblflag" runat="server" Text='<%# Eval("flag") %>' /></ItemTemplate></asp:TemplateField>
        </Columns>
      </asp:GridView>
      <asp:Repeater ID="rptPager" runat="server"><ItemTemplate>
        <asp:LinkButton ID="lnkPage" runat="server" Text='<%# Eval("Text") %>' CommandArgument='<%# Eval("Value") %>' Enabled='<%# Eval("Enabled") %>' OnClick="Page_Changed" />
      </ItemTemplate></asp:Repeater>
      <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
</form></body>
</html>
