<%@ Page Language="C#" Inherits="EncashFlexi" EnableEventValidation="false" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:Button ID="btnflexiscript" runat="server" Text="Script" OnClick="btnflexiScript_Click" />
<asp:Button ID="btnemical" runat="server" Text="EMI Calculator" OnClick="btnemical_Click" />
<asp:Button ID="btnflexibooking" runat="server" Text="Booking" OnClick="btnflexibooking_Click" />
<asp:Button ID="btnflexioffers" runat="server" Text="Offers" OnClick="btnflexioffers_Click" />
<asp:Button ID="btnflexiFAQs" runat="server" Text="FAQs" OnClick="btnflexiFAQs_Click" />
<asp:UpdatePanel ID="Updatepanel1" runat="server"><ContentTemplate>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="uni_ref_No" OnRowDataBound="gvDetails_RowDataBound" OnPageIndexChanging="OnPaging">
  <Columns>
    <asp:TemplateField HeaderText="checkflag"><ItemTemplate><asp:CheckBox ID="chkbox" runat="server" AutoPostBack="true" OnCheckedChanged="chkbox_chnage" Checked='<%# Convert.ToBoolean(Eval("CheckFlag")) %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="uni_ref_No" HeaderText="UNIQ_REF_no" />
    <asp:BoundField DataField="Effective_Date" HeaderText="Effective Date" />
    <asp:BoundField DataField="Merchant_Description" HeaderText="Merchant Description" />
    <asp:BoundField DataField="Transaction_Amount" HeaderText="Transaction Amount" />
    <asp:BoundField DataField="Interest Rate" HeaderText="Interest Rate" />
    <asp:TemplateField HeaderText="FP Booked Amount (To be Keyed in by Agent manually)"><ItemTemplate><asp:TextBox ID="txtbookedamount" runat="server" AutoPostBack="true" OnTextChanged="txtbookedamout_change" Text='<%# Eval("Booked_Amount") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Tenure (To be Keyed in by Agent manually)"><ItemTemplate><asp:DropDownList ID="ddltenure" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddltenure_indexchange" SelectedValue='<%# Eval("Tenure_Period") %>'>
      <asp:ListItem>0</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>36</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="EMI Amount (to be auto calculated by EMI calculator)"><ItemTemplate><asp:Label ID="lblemi" runat="server" Text='<%# Eval("Emi_Amount") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Booking Status"><ItemTemplate><asp:DropDownList ID="ddlbooking" runat="server" AutoPostBack="true" OnSelectedIndexChanged="lblbooking_check" SelectedValue='<%# Eval("Booking_status") %>'>
      <asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="Booking_date" HeaderText="Booking Date" />
    <asp:BoundField DataField="BStatus" HeaderText="BStatus" />
    <asp:TemplateField HeaderText="Compound Intreset"><ItemTemplate><asp:Label ID="lblcompound" runat="server" Text='<%# Eval("Compound_Interest") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:Label ID="totaltransactionAmount" runat="server" />
<asp:Label ID="lblEmiamount" runat="server" Text="EMI Amount" />
<asp:Label ID="lbltotalamount" runat="server" Text="Total Amount" />
<asp:Label ID="lblinterestcomp" runat="server" Text="Interest Component" />
<asp:Label ID="lbltenure" runat="server" Text="Tenure" />
<table>
<tr id="tenure6" runat="server"><td><asp:Label ID="lbltenuredata" runat="server" /></td><td><asp:Label ID="lblemiamountvalue" runat="server" /></td><td><asp:Label ID="lbltotalamountvalue" runat="server" /></td><td><asp:Label ID="lblinterestcompvalue" runat="server" /></td></tr>
<tr id="tenure9" runat="server"><td><asp:Label ID="lbltenuredata9" runat="server" /></td><td><asp:Label ID="lblemiamountvalue9" runat="server" /></td><td><asp:Label ID="lbltotalamountvalue9" runat="server" /></td><td><asp:Label ID="lblinterestcompvalue9" runat="server" /></td></tr>
<tr id="tenure12" runat="server"><td><asp:Label ID="lbltenuredata12" runat="server" /></td><td><asp:Label ID="lblemiamountvalue12" runat="server" /></td><td><asp:Label ID="lbltotalamountvalue12" runat="server" /></td><td><asp:Label ID="lblinterestcompvalue12" runat="server" /></td></tr>
<tr id="tenure24" runat="server"><td><asp:Label ID="lbltenuredata24" runat="server" /></td><td><asp:Label ID="lblemiamountvalue24" runat="server" /></td><td><asp:Label ID="lbltotalamountvalue24" runat="server" /></td><td><asp:Label ID="lblinterestcompvalue24" runat="server" /></td></tr>
<tr id="tenure36" runat="server"><td><asp:Label ID="lbltenuredata36" runat="server" /></td><td><asp:Label ID="lblemiamountvalue36" runat="server" /></td><td><asp:Label ID="lbltotalamountvalue36" runat="server" /></td><td><asp:Label ID="lblinterestcompvalue36" runat="server" /></td></tr>
</table>
<asp:Button ID="btnsave" runat="server" Text="Save" OnClick="btnsave_Click" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
