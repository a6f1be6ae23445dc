<%@ Page Language="C#" Inherits="EscortLog" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<cc1:TabContainer ID="TabContainer1" runat="server">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="TabPanel1"><ContentTemplate>
<asp:DropDownList ID="ddlMechState" runat="server" OnSelectedIndexChanged="ddlMechState_SelectedIndexChanged" AutoPostBack="true"/>
<asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="ddlMechState" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator10_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator10" />
<asp:DropDownList ID="ddlMechDistrict" runat="server" OnSelectedIndexChanged="ddlMechDistrict_SelectedIndexChanged" AutoPostBack="true"/>
<asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="ddlMechDistrict" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator11_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator11" />
<asp:DropDownList ID="ddlMechNameNo" runat="server" OnSelectedIndexChanged="ddlMechNameNo_SelectedIndexChanged" AutoPostBack="true"/>
<asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="ddlMechNameNo" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator12_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator12" />
<asp:Label ID="lblCustomerId" runat="server" />
<asp:Label ID="lblCustomerDistId" runat="server" />
<asp:TextBox ID="txtCustomerNumber" runat="server" OnTextChanged="txtCustomerNumber_TextChanged" AutoPostBack="true"/>
<asp:RegularExpressionValidator ID="A1" runat="server" ControlToValidate="txtCustomerNumber" ValidationExpression="\d{10}" />
<cc1:ValidatorCalloutExtender ID="A1_ValidatorCalloutExtender" runat="server" TargetControlID="A1" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtCustomerNumber" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator1_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator1" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtCustomerNumber" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender9" runat="server" TargetControlID="RequiredFieldValidator9" />
<asp:TextBox ID="txtCustomerName" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtCustomerName" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator2_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator2" />
<asp:DropDownList ID="ddltractortype" runat="server" />
<asp:Label ID="lblCustomerVilId" runat="server" />
<asp:Label ID="lblMechanicId" runat="server" />
<asp:Label ID="lblPELTETOId" runat="server" />
<asp:DropDownList ID="ddlCustomerState" runat="server" OnSelectedIndexChanged="ddlCustomerState_SelectedIndexChanged" AutoPostBack="true"/>
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ddlCustomerState" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator3_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator3" />
<asp:DropDownList ID="ddlCustomerDistrict" runat="server" OnSelectedIndexChanged="ddlCustomerDistrict_SelectedIndexChanged" AutoPostBack="true"/>
<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="ddlCustomerDistrict" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator4_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator4" />
<asp:DropDownList ID="ddlCustomerTehsil" runat="server" OnSelectedIndexChanged="ddlCustomerTehsil_SelectedIndexChanged" AutoPostBack="true"/>
<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="ddlCustomerTehsil" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator5_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator5" />
<asp:DropDownList ID="ddlCustomerVillage" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="ddlCustomerVillage" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator6_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator6" />
<asp:TextBox ID="TxtEnquiryDate" runat="server" />
<cc1:CalendarExtender ID="TxtEnquiryDate_CalendarExtender" runat="server" TargetControlID="TxtEnquiryDate" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="TxtEnquiryDate" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator8_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator8" />
<asp:DropDownList ID="ddlEnqType" runat="server" />
<asp:DropDownList ID="ddlModelInterested" runat="server" />
<asp:TextBox ID="txtExpDatePur" runat="server" />
<cc1:CalendarExtender ID="txtExpDatePur_CalendarExtender" runat="server" TargetControlID="txtExpDatePur" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtExpDatePur" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator7_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator7" />
<asp:DropDownList ID="ddlManufacturers" runat="server" OnSelectedIndexChanged="ddlManufacturers_SelectedIndexChanged" AutoPostBack="true"/>
<asp:DropDownList ID="ddlModel" runat="server" />
<asp:DropDownList ID="ddlYOM" runat="server" />
<asp:DropDownList ID="Quantity" runat="server" />
<asp:ImageButton ID="ImgSave" runat="server" OnClick="ImgSave_Click"/>
<asp:Label ID="lblMsg" runat="server" />
<asp:GridView ID="GridView1" runat="server" ></asp:GridView>
<asp:Panel ID="CustomerDetails" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="TabPanel2"><ContentTemplate>
<asp:Label ID="mechState" runat="server" />
<asp:Label ID="mechDist" runat="server" />
<asp:Label ID="mechnameno" runat="server" />
<asp:TextBox ID="CustMobNo" runat="server" />
<asp:TextBox ID="Custname" runat="server" />
<asp:TextBox ID="refrenceId" runat="server" />
<asp:TextBox ID="EnqDateFrom" runat="server" />
<cc1:CalendarExtender ID="EnqDateFrom_CalendarExtender" runat="server" TargetControlID="EnqDateFrom" />
<asp:RequiredFieldValidator ID="RequiredFieldValidatorenq" runat="server" ControlToValidate="EnqDateFrom" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidatorenq_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidatorenq" />
<asp:TextBox ID="EnqDateTo" runat="server" />
<cc1:CalendarExtender ID="EnqDateTo_CalendarExtender" runat="server" TargetControlID="EnqDateTo" />
<asp:DropDownList ID="EnqStatus" runat="server" />
<asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" CausesValidation="false"/>
<asp:Label ID="lblSmsg" runat="server" />
<asp:GridView ID="GridView3" runat="server" ></asp:GridView>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="TabPanel3"><ContentTemplate>
<asp:Label ID="lblPTState" runat="server" />
<asp:Label ID="lblPTCity" runat="server" />
<asp:Label ID="lblPTMechanic" runat="server" />
<asp:TextBox ID="From_Date" runat="server" />
<cc1:CalendarExtender ID="From_Date_CalendarExtender" runat="server" TargetControlID="From_Date" />
<asp:TextBox ID="To_Date" runat="server" />
<cc1:CalendarExtender ID="To_Date_CalendarExtender" runat="server" TargetControlID="To_Date" />
<asp:Button ID="btnSubmit" runat="server" OnClick="btnSubmit_Click" CausesValidation="false"/>
<asp:Label ID="lblopBal" runat="server" />
<asp:Label ID="lblEarnedTm" runat="server" />
<asp:Label ID="lblRedeemedTM" runat="server" />
<asp:Label ID="lbltotalAvailable" runat="server" />
<asp:GridView ID="gvRedeemedPoints" runat="server" OnRowDataBound="gvRedeemPoints_RowDataBound"></asp:GridView>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="TabPanel4"><ContentTemplate>
<asp:Label ID="lblRpState" runat="server" />
<asp:Label ID="lblRpCity" runat="server" />
<asp:Label ID="lblRpMechnic" runat="server" />
<asp:Label ID="lblpointAvailable" runat="server" />
<asp:Button ID="btnRedeem" runat="server" OnClick="btnRedeem_Click" CausesValidation="false"/>
<asp:Label ID="lblMsgRed" runat="server" />
<asp:GridView ID="gvAddProducts" runat="server" AutoGenerateColumns="false" OnRowDeleting="gvAddProducts_RowDeleting" OnRowEditing="gvAddProducts_RowEditing" ><Columns><asp:TemplateField><ItemTemplate>
<asp:TextBox ID="Product_Code" runat="server" Text='<%# Eval("Product_Code") %>' ToolTip='<%# Container.DataItemIndex %>' AutoPostBack="true" OnTextChanged="Product_Code_TextChanged" />
<asp:TextBox ID="Product_Name" runat="server" Text='<%# Eval("Product_Name") %>' ToolTip='<%# Container.DataItemIndex %>' AutoPostBack="true" OnTextChanged="Product_Name_TextChanged" />
<asp:TextBox ID="Redeem_Points" runat="server" Text='<%# Eval("Redeem_Points") %>' />
<asp:TextBox ID="Points_After_Redemption" runat="server" Text='<%# Eval("Points_After_Redemption") %>' />
</ItemTemplate></asp:TemplateField><asp:CommandField ShowDeleteButton="true" ShowEditButton="true" /></Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddProcessBreak" runat="server" OnClick="LinkButtonAddProcessBreak_Click" CausesValidation="false"/>
</ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" ><Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkselect" runat="server" Text="Select" CommandArgument='<%# Container.DataItemIndex %>' OnClick="lnkselect_Click" CausesValidation="false" />
<asp:Label ID="CustName" runat="server" /><asp:Label ID="CustomerNo" runat="server" /><asp:Label ID="CustomerVillage" runat="server" /><asp:Label ID="CVillage" runat="server" /><asp:Label ID="EnquiryDate" runat="server" /><asp:Label ID="EnquiryStatus" runat="server" /><asp:Label ID="InstrestedModel" runat="server" /><asp:Label ID="MechNo" runat="server" /><asp:Label ID="MechName" runat="server" />
</ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<div id="lblDisMsg" runat="server"></div>
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
