<%@ Page Language="C#" Inherits="PRIDALINHospitalList" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><body><form id="form1" runat="server">
<asp:ScriptManager runat="server" EnablePageMethods="true" />
<cc1:TabContainer ID="TabContainer1" runat="server">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Hospital List"><ContentTemplate>
<asp:TextBox ID="txt_Hospital" runat="server" /><asp:TextBox ID="txt_PinCode" runat="server" />
<asp:DropDownList ID="ddl_State" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_State_SelectedIndexChanged" AppendDataBoundItems="true" DataSourceID="sdsState" DataTextField="State" DataValueField="State"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:SqlDataSource ID="sdsState" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT DISTINCT State FROM Process_210_Master WHERE State IS NOT NULL ORDER BY State" />
<asp:DropDownList ID="ddl_City" runat="server" />
<asp:Button ID="btn_Hospital_Search" runat="server" Text="Search" OnClick="btn_Hospital_Search_Click" /><asp:Label ID="Label5" runat="server" />
<asp:GridView ID="GridView1" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Garage List"><ContentTemplate>
<asp:DropDownList ID="ddl_Garbage_State" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_Garbage_State_SelectedIndexChanged" AppendDataBoundItems="true" DataSourceID="sdsGarbageState" DataTextField="State" DataValueField="State"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:SqlDataSource ID="sdsGarbageState" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT DISTINCT State FROM Process_209_Master WHERE State IS NOT NULL ORDER BY State" />
<asp:DropDownList ID="ddl_Garbage_City" runat="server" />
<asp:DropDownList ID="ddl_Garbage_Vehicle_Type" runat="server" AppendDataBoundItems="true" DataSourceID="sdsVehicleType" DataTextField="Vehicle_Type" DataValueField="Vehicle_Type"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:SqlDataSource ID="sdsVehicleType" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT DISTINCT Vehicle_Type FROM Process_209_Master WHERE Vehicle_Type IS NOT NULL ORDER BY Vehicle_Type" />
<asp:DropDownList ID="Manufacturer" runat="server" AppendDataBoundItems="true" DataSourceID="sdsManufacturer" DataTextField="Manufacturer" DataValueField="Manufacturer"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:SqlDataSource ID="sdsManufacturer" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT DISTINCT Manufacturer FROM Process_209_Master WHERE Manufacturer IS NOT NULL ORDER BY Manufacturer" />
<asp:Button ID="btn_Garbage_Search" runat="server" Text="Search" OnClick="btn_Garbage_Search_Click" /><asp:Label ID="Label6" runat="server" />
<asp:GridView ID="ddl_Garbage_Search" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Dispatch Report"><ContentTemplate>
<asp:TextBox ID="txt_First_Name" runat="server" /><asp:TextBox ID="txt_Policy_No" runat="server" />
<asp:Button ID="btn_Dispatch_Report" runat="server" Text="Search" OnClick="btn_Dispatch_Report_Click" /><asp:Label ID="Label13" runat="server" />
<asp:GridView ID="grid_Dispatch_Report" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Excluded Hospital List"><ContentTemplate>
<asp:TextBox ID="txt_Excluded_Hospital" runat="server" />
<asp:DropDownList ID="ddl_E_H_State" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_E_H_State_SelectedIndexChanged" AppendDataBoundItems="true" DataSourceID="sdsEHState" DataTextField="State" DataValueField="State"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:SqlDataSource ID="sdsEHState" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT DISTINCT State FROM Process_215_Master WHERE State IS NOT NULL ORDER BY State" />
<asp:DropDownList ID="ddl_E_H_City" runat="server" />
<asp:Button ID="btn_E_H_List" runat="server" Text="Search" OnClick="btn_E_H_List_Click" /><asp:Label ID="lbl_E_H_Label17" runat="server" />
<asp:GridView ID="grid_E_H_List" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Windshield"><ContentTemplate>
<asp:DropDownList ID="ddlStateWindshild" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStateWindshild_SelectedIndexChanged" AppendDataBoundItems="true" DataSourceID="sdsWindshildState" DataTextField="State" DataValueField="State"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:SqlDataSource ID="sdsWindshildState" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT DISTINCT State FROM Process_219_Master WHERE State IS NOT NULL ORDER BY State" />
<asp:DropDownList ID="ddlCityWindshild" runat="server" />
<asp:Button ID="btnWindshild" runat="server" Text="Search" OnClick="btnWindshild_Click" />
<asp:GridView ID="gvWindshild" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel6" runat="server" HeaderText="ITGP"><ContentTemplate>
<asp:DropDownList ID="ddlITGPState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlITGPState_SelectedIndexChanged" AppendDataBoundItems="true" DataSourceID="sdsITGPState" DataTextField="State" DataValueField="State"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:SqlDataSource ID="sdsITGPState" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT DISTINCT State FROM Process_220_Master WHERE State IS NOT NULL ORDER BY State" />
<asp:DropDownList ID="ddlITGPCity" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlITGPCity_SelectedIndexChanged" />
<asp:DropDownList ID="ddlITGPManufacturer" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlITGPddlITGPManufacturer_SelectedIndexChanged" />
<asp:DropDownList ID="ddlITGPGarage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlITGPWorkshop_SelectedIndexChanged" />
<asp:Button ID="btnItgpSearch" runat="server" Text="Search" OnClick="btnItgpSearch_Click" />
<asp:GridView ID="gvITGP" runat="server" />
</ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
</form></body></html>
