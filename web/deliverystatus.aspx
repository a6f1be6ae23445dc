<%@ Page Language="C#" AutoEventWireup="true" Inherits="DeliveryStatus" %>

<!DOCTYPE html />

<html>
<head>
    <!-- Basic -->
    <meta charset="utf-8" />
    <meta http-equiv="X-UA-Compatible" content="IE=edge">
    <!-- Mobile Metas -->
    <meta name="viewport" content="width=device-width, initial-scale=1, shrink-to-fit=no">
    <meta name="keywords" content="" />
    <meta name="description" content="">
    <meta name="author" content="Archiving">
    <title>e-Delivery</title>
    <link href="assets/style/main.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <table border="0" align="center" cellpadding="0" cellspacing="0">
            <tr>
                <td>
                    <table cellpadding="0" cellspacing="0" width="100%" height="98%">
                        <tr>
                            <td align="right">
                                <table width="100%" height="100%" cellpadding="0" cellspacing="0" border="0" align="center">
                                    <tr>
                                        <td height="31" width="100%" align="right" background="assets/images/headerbg.jpg">
                                            <img src="assets/images/header.jpg">
                                        </td>
                                    </tr>
                                </table>
                            </td>
                        </tr>
                        <tr>
                            <td align="center" class="tblborder" height="600px" valign="top">
                                <asp:ScriptManager ID="ScriptManager1" runat="server">
                                </asp:ScriptManager>
                                <table border="0" height="100%" width="95%" cellspacing="0">
                                    <tr>
                                        <td height="100%" valign="top">
                                                <table width="100%" cellpadding="0" cellspacing="0">
                                                    <tr>
                                                        <td align="center">
                                                            <asp:Label ID="lblMessage" runat="server" ForeColor="DarkGreen" Font-Bold="True"></asp:Label>
                                                        </td>
                                                    </tr>
                                                    <tr>
                                                        <td height="4px">
                                                        </td>
                                                    </tr>
                                                    <tr>
                                                        <td align="center">
                                                            <img runat="server" src="assets/images/search_response_header.jpg" alt="" height="35" />
                                                        </td>
                                                    </tr>
                                                    <tr>
                                                        <td align="center" align="center">
                                                            <table class="tblborder" border="0">
                                                                <tr>
                                                                    <td align="left">
                                                                        <b style="font-size: x-small">Phone No.</b>
                                                                    </td>
                                                                    <td align="left">
                                                                        <asp:TextBox ID="txtPhoneNo" runat="server" TabIndex="107"></asp:TextBox>
                                                                    </td>
                                                                    <td align="left">
                                                                        <b style="font-size: x-small">Policy No.</b>
                                                                    </td>
                                                                    <td align="left">
                                                                        <asp:TextBox ID="txtPolicyNo" runat="server" TabIndex="107"></asp:TextBox>
                                                                    </td>
                                                                    <td align="left">
                                                                        <asp:Button ID="btnSearch" runat="server" Text="Search" 
                                                                                onclick="btnSearch_Click" />
                                                                    </td>
                                                                </tr>
                                                            </table>
                                                        </td>
                                                    </tr>
                                                    <tr>
                                                        <td align="center" style="padding: 2px;">
                                                            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                                                           <contenttemplate>
                        <asp:GridView ID="gvLogTable" runat="server" AutoGenerateColumns="False" 
                                Height="75px" Width="75%" >
                            <Columns>
                                <asp:TemplateField HeaderText="Phone No.">
                                    <ItemTemplate>
                                        <asp:Label ID="Label5" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Phone_No")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Policy No.">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Policy_No")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Proposer">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Proposer_Name")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Policy Booked Date">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Policy_Booked_Date")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Product">
                                    <ItemTemplate>
                                        <asp:Label ID="Label5" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Product_Name")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Premium">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Premium")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Agent">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Agent")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Courier Name">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Courier_Comp")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="POD No.">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"POD_NO")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Dispatch Date">
                                    <ItemTemplate>
                                        <asp:Label ID="Label2" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Dispatch_Date")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Delivery_Status">
                                    <ItemTemplate>
                                        <asp:Label ID="Label6" runat="server" 
                                            Text='<%# DataBinder.Eval(Container.DataItem,"Delivery_Status")%>'>
                                        </asp:Label>
                                    </ItemTemplate>
                                    <ItemStyle Width="5%" />
                                </asp:TemplateField>
                            </Columns>
                            <AlternatingRowStyle BackColor="#CCCCCC" />
                            <HeaderStyle Height="10px" />
                            <RowStyle BorderWidth="1px" Wrap="False" HorizontalAlign="Left" BorderStyle="Solid" 
                                Height="5px" />
                        </asp:GridView>
                        </contenttemplate>
                                                            </asp:UpdatePanel>
                                                        </td>
                                                    </tr>
                                                </table>
                                        </td>
                                    </tr>
                                </table>
                            </td>
                        </tr>
                        <tr>
                            <td align="center">
                                <table width="100%" height="100%" border="0" align="center" cellpadding="0" cellspacing="0">
                                    <tr>
                                        <td height="31" valign="top" background="assets/images/footer_bg.jpg">
                                            <div align="center">
                                                <span class="txt">Â© Copyright 2017-2018 TORRELIA Life Insurane All rights reserved.<br />
                                                    Designed And Developed By <a href="#">Selsario Infoserve India Pvt Ltd.<br />
                                                        <font color="#ffffff"></font></a> </span>
                                            </div>
                                        </td>
                                    </tr>
                                </table>
                            </td>
                        </tr>
                    </table>
                </td>
            </tr>
        </table>
    </div>
    </form>
</body>
</html>
