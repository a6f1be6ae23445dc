<%@ Page Language="C#" Inherits="EscortLog1" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:DropDownList ID="ddlMechState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMechState_SelectedIndexChanged" />
<asp:DropDownList ID="ddlMechDistrict" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMechDistrict_SelectedIndexChanged" />
<asp:DropDownList ID="ddlVolunteerType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlVolunteerType_SelectedIndexChanged" />
<asp:DropDownList ID="ddlMechNameNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMechNameNo_SelectedIndexChanged" />
<asp:Label ID="mechnameno" runat="server" />
<asp:Panel ID="CustomerDetails" runat="server" />
<asp:Label ID="lblCustomerId" runat="server" /><asp:Label ID="lblCustomerDistId" runat="server" /><asp:Label ID="lblCustomerVilId" runat="server" />
<asp:Label ID="lblMechanicId" runat="server" /><asp:Label ID="lblPELTETOId" runat="server" />
<asp:TextBox ID="txtCustomerNumber" runat="server" AutoPostBack="true" OnTextChanged="txtCustomerNumber_TextChanged" />
<asp:TextBox ID="txtCustomerName" runat="server" />
<asp:TextBox ID="txtFatherName" runat="server" />
<asp:DropDownList ID="ddltractortype" runat="server" />
<asp:DropDownList ID="ddlCustomerState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCustomerState_SelectedIndexChanged" />
<asp:DropDownList ID="ddlCustomerDistrict" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCustomerDistrict_SelectedIndexChanged" />
<asp:DropDownList ID="ddlCustomerTehsil" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCustomerTehsil_SelectedIndexChanged" />
<asp:DropDownList ID="ddlCustomerVillage" runat="server" />
<asp:TextBox ID="TxtEnquiryDate" runat="server" />
<asp:DropDownList ID="ddlEnqType" runat="server" />
<asp:DropDownList ID="ddlModelInterested" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlModelInterested_SelectedIndexChanged" />
<asp:TextBox ID="txtExpDatePur" runat="server" />
<asp:DropDownList ID="ddlManufacturers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlManufacturers_SelectedIndexChanged" />
<asp:DropDownList ID="ddlModel" runat="server" />
<asp:DropDownList ID="ddlYOM" runat="server" />
<asp:DropDownList ID="ddlDlrState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDlrState_SelectedIndexChanged" />
<asp:DropDownList ID="ddlDlrDist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDlrDist_SelectedIndexChanged" />
<asp:DropDownList ID="ddlDlrTehsil" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDlrTehsil_SelectedIndexChanged" />
<asp:DropDownList ID="ddlDlr" runat="server" />
<asp:ImageButton ID="ImgSave" runat="server" OnClick="ImgSave_Click" />
<asp:Label ID="lblMsg" runat="server" />
<asp:GridView ID="GridView1" runat="server" />
<asp:TextBox ID="CustMobNo" runat="server" /><asp:TextBox ID="Custname" runat="server" /><asp:TextBox ID="refrenceId" runat="server" />
<asp:DropDownList ID="EnqStatus" runat="server" />
<asp:TextBox ID="EnqDateFrom" runat="server" /><asp:TextBox ID="EnqDateTo" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
<asp:Label ID="lblSmsg" runat="server" />
<asp:GridView ID="GridView3" runat="server" OnRowDataBound="GridView3_RowDataBound" />
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkselect" runat="server" Text="Select" CommandArgument='<%# Container.DataItemIndex %>' OnClick="lnkselect_Click" />
<asp:Label ID="CustName" runat="server" /><asp:Label ID="CustomerNo" runat="server" /><asp:Label ID="CustomerVillage" runat="server" /><asp:Label ID="CVillage" runat="server" /><asp:Label ID="EnquiryDate" runat="server" /><asp:Label ID="EnquiryStatus" runat="server" /><asp:Label ID="InstrestedModel" runat="server" /><asp:Label ID="MechNo" runat="server" /><asp:Label ID="MechName" runat="server" />
</ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<div id="lblDisMsg" runat="server"></div>
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
