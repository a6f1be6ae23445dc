<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmailModule_Default"
    Title="Inbox" ValidateRequest="false" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>E-Mail</title>
    <link href="../css/style.css" type="text/css" rel="stylesheet" />
</head>
<body onload="Body_OnLoad('<%=User.Identity.Name %>');">
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
    <div class="searchmiddle" style="width: 99%;">
        <table width="100%" cellpadding="0" cellspacing="0">
            <tr>
                <td class="td_cell" valign="top" width="50%">
                    <div class="td_headercontainer">
                        <asp:Image ID="Company_Logo" runat="server" ImageUrl="/Images/Icons/Company_Logo.png"
                            Style="max-height: 100px;" />
                    </div>
                </td>
                <td class="td_cell" align="right" valign="top">
                    <div class="headercontainerSearchPnlclass noselect">
                        <p class="username">
                            Welcome
                            <asp:LoginName ID="LoginName1" runat="server" FormatString="{0}" />
                        </p>
                        <p class="datetime">
                            <span style="color: #26e865; font-size: 11px;">Software Ver: </span>
                            <asp:Label ID="lblSoftwareVersion" runat="server" Font-Bold="true" ForeColor="#26e865"
                                Font-Size="11px" Text=""></asp:Label>
                            <br />
                            <%=DateTime.Now.ToString("dddd, MMMM dd, yyyy hh:mm tt") %>
                            <br />
                            Last Log at:
                            <%=Profile.LastActivityDate.ToString("dd/MM/yyyy hh:mm tt") %>
                        </p>
                    </div>
                </td>
            </tr>
        </table>
        <div class="container" style="width: auto; float: initial; margin: 0 auto; overflow: scroll;">
            <div class="searchPnlclass">
                <h3 class="search_header noselect">
                    SEARCH PANEL</h3>
                <div class="searchdiv">
                    <table border="0" id="table1" cellpadding="0" cellspacing="0" class="searchtbl">
                        <tr>
                            <td>
                                Mater Id
                            </td>
                            <td>
                                <asp:TextBox ID="Master_Id" runat="server" CssClass="textclass" MaxLength="8" Width="86px"></asp:TextBox>
                            </td>
                            <td>
                                To
                            </td>
                            <td>
                                <asp:TextBox ID="Master_Id_To" runat="server" CssClass="textclass" MaxLength="8"
                                    Width="86px"></asp:TextBox>
                            </td>
                            <td>
                                Recieve Date
                            </td>
                            <td>
                                <asp:TextBox ID="Conversation_Date" runat="server" CssClass="datefield" MaxLength="10" Width="60px"></asp:TextBox>
                                <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="Conversation_Date"
                                    Format="dd/MM/yyyy">
                                </cc1:CalendarExtender>
                            </td>
                            <td>
                                To
                            </td>
                            <td>
                                <asp:TextBox ID="Conversation_Date_to" runat="server" CssClass="datefield" MaxLength="10"
                                    Width="60px"></asp:TextBox>
                                <cc1:CalendarExtender ID="Start_Date_To_CalendarExtender" runat="server" Format="dd/MM/yyyy"
                                    TargetControlID="Conversation_Date_to">
                                </cc1:CalendarExtender>
                            </td>
                            <td>
                                Ticket Id
                            </td>
                            <td colspan="3">
                                <asp:TextBox ID="Ticket_Id" runat="server" CssClass="textclass" MaxLength="8" Width="86px"></asp:TextBox>
                            </td>
                            <td>
                                To
                            </td>
                            <td>
                                <asp:TextBox ID="Ticket_Id_To" runat="server" CssClass="textclass" MaxLength="8"
                                    Width="86px"></asp:TextBox>
                            </td>
                        </tr>
                        <tr>
                            <td valign="top">
                                From
                            </td>
                            <td valign="top" colspan="3">
                                <asp:TextBox ID="From" runat="server" Width="300px"></asp:TextBox>
                            </td>
                            <td valign="top">
                                Subject
                            </td>
                            <td>
                                <asp:TextBox ID="Subject" runat="server"></asp:TextBox>
                            </td>
                            <td>
                                <asp:TextBox ID="txtPhone_No" runat="server" CssClass="textclass" MaxLength="8" Width="86px"></asp:TextBox>
                            </td>
                            <td>
                                Follow up Date
                            </td>
                            <td>
                                <asp:TextBox ID="Reminder_From" runat="server" CssClass="datefield" MaxLength="10"
                                    Width="60px"></asp:TextBox>
                                <cc1:CalendarExtender ID="Reminder_From_CalendarExtender" runat="server" Format="dd/MM/yyyy"
                                    TargetControlID="Reminder_From">
                                </cc1:CalendarExtender>
                            </td>
                            <td>
                                To
                            </td>
                            <td colspan="2">
                                <asp:TextBox ID="Reminder_To" runat="server" CssClass="datefield" MaxLength="10"
                                    Width="60px"></asp:TextBox>
                                <cc1:CalendarExtender ID="Reminder_To_CalendarExtender" runat="server" Format="dd/MM/yyyy"
                                    TargetControlID="Reminder_To">
                                </cc1:CalendarExtender>
                            </td>
                        </tr>
                        <tr>
                            <td align="right" valign="top">
                            </td>
                        </tr>
                        <tr>
                            <td colspan="17">
                                <div class="buttonwrapper noselect">
                                    <asp:Label ID="lblMessage" resizable="true" ForeColor="Red" Font-Bold="true" runat="server"></asp:Label>
                                    <asp:RadioButtonList ID="rdoSubType" runat="server" RepeatDirection="Horizontal"
                                        Width="328px">
                                        <asp:ListItem Selected="True">All</asp:ListItem>
                                        <asp:ListItem>In</asp:ListItem>
                                        <asp:ListItem>Not Sent</asp:ListItem>
                                        <asp:ListItem Value="1">Spam</asp:ListItem>
                                    </asp:RadioButtonList>
                                    <asp:Button ID="btnSearch" CssClass="red" runat="server" OnClick="btnSearch_Click" BorderStyle="None"
                                        ForeColor="White" Text="Search" ValidationGroup="Master_Id" />
                                    <asp:Button ID="btnReset" CssClass="red" runat="server" BorderStyle="None" ForeColor="White"
                                        Text="Reset" OnClick="btnReset_Click" />
                                </div>
                            </td>
                        </tr>
                    </table>
                </div>
            </div>
            <div class="clear">
            </div>
            <div class="searchPnlclass">
                <h3 class="search_header" style="padding: 0">
                    <span style="float: left;">E-Mails Box </span>
                    <div class="topRightNav">
                        <ul>
                            <li>
                                <asp:LinkButton ID="lnkRefresh" OnClick="lnkRefresh_Click" runat="server"><asp:Image ID="Image1" runat="server" ImageUrl="/Images/arrow_refresh_16.png" /></asp:LinkButton></li>
                            <li>
                                <asp:LinkButton ID="lnkCompose" OnClick="lnkCompose_Click" runat="server"><asp:Image ID="Image2" runat="server" ImageUrl="/Images/page_white_edit_16.png" /></asp:LinkButton></li>
                            <li></li>
                            <li></li>
                            <li></li>
                            <li></li>
                            <li>
                                <asp:DropDownList AutoPostBack="true" OnSelectedIndexChanged="imgBtnList_Click" ID="ddlList"
                                    runat="server">
                                    <asp:ListItem>10</asp:ListItem>
                                    <asp:ListItem>25</asp:ListItem>
                                    <asp:ListItem>50</asp:ListItem>
                                    <asp:ListItem>100</asp:ListItem>
                                    <asp:ListItem Selected="True">All</asp:ListItem>
                                </asp:DropDownList>
                                <asp:ImageButton ID="imgBtnList" runat="server" ImageUrl="../Inbox/images/printerSmall.png"
                                    Width="16px" Height="16px" OnClick="imgBtnList_Click" />
                                <asp:ImageButton ID="printExcel" runat="server" ImageUrl="../Inbox/images/excelSmall.png"
                                    Width="16px" Height="16px" OnClick="printExcel_Click" /><asp:ImageButton ID="printWord"
                                        runat="server" ImageUrl="../Inbox/images/wordSmall.png" Width="16px" Height="16px"
                                        OnClick="printWord_Click" />
                            </li>
                        </ul>
                    </div>
                </h3>
                <div class="searchdiv" id="hidep" align="right">
                    <asp:GridView ID="gvOutboxEmail" runat="server" AllowPaging="True" AllowSorting="True"
                        AutoGenerateColumns="False" Width="100%" OnRowDataBound="gvOutboxEmail_RowDataBound"
                        OnPageIndexChanging="gvOutboxEmail_PageIndexChanging" OnSorting="gvOutboxEmail_Sorting"
                        CssClass="fixed_headers" DataKeyNames="Conversation_Id">
                        <Columns>
                            <asp:BoundField DataField="SrNo" HeaderText="SrNo">
                                <ItemStyle Width="30px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="Master_Id" HeaderText="Process Id" SortExpression="Master_Id">
                                <ItemStyle Width="30px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="Ticket_Id" HeaderText="Ticket_Id" SortExpression="Ticket_Id">
                                <ItemStyle Width="80px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="Date" HeaderText="Date" SortExpression="Date">
                                <ItemStyle Width="30px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="Phone_No" HeaderText="Phone" SortExpression="Phone_No">
                                <ItemStyle Width="100px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="Inbox_Name" HeaderText="Inbox" SortExpression="Inbox_Name">
                                <ItemStyle Width="150px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="From" HeaderText="From" SortExpression="From">
                                <ItemStyle Width="125px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="Subject" HeaderText="Subject" SortExpression="Subject">
                                <ItemStyle Width="450px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="Follow_Up_Date" HeaderText="Follow Up" SortExpression="Follow_Up_Date">
                                <ItemStyle Width="30px" />
                            </asp:BoundField>
                            <asp:BoundField DataField="AssignTo" HeaderText="Assign To" SortExpression="AssignTo">
                                <ItemStyle Width="100px" />
                            </asp:BoundField>
                        </Columns>
                        <PagerStyle CssClass="Pager" />
                    </asp:GridView>
                </div>
            </div>
        </div>
    </div>
    <div class="clear">
    </div>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Always">
        <ContentTemplate>
            <cc1:TabContainer ID="TabContainer1" runat="server" Width="100%">
                <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Task List">
                    <ContentTemplate>
                        <div class="topRightNav">
                            <ul>
                                <li>
                                    <asp:LinkButton ID="lnkRefreshOutbox" OnClick="lnkRefreshOutbox_Click" runat="server"><asp:Image ID="Image3" runat="server" ImageUrl="/Images/arrow_refresh_16.png" /></asp:LinkButton></li>
                                <li></li>
                                <li></li>
                                <li></li>
                                <li></li>
                                <li></li>
                                <li></li>
                                <li>
                                    <asp:DropDownList AutoPostBack="true" OnSelectedIndexChanged="ddlListOut_Click" ID="ddlListOut"
                                        runat="server">
                                        <asp:ListItem>5</asp:ListItem>
                                        <asp:ListItem>10</asp:ListItem>
                                        <asp:ListItem Selected="True">All</asp:ListItem>
                                    </asp:DropDownList>
                                    <asp:ImageButton ID="imgBtnListOut" runat="server" ImageUrl="../Inbox/images/printerSmall.png"
                                        Width="16px" Height="16px" OnClick="ddlListOut_Click" />
                                </li>
                            </ul>
                        </div>
                        <div class="searchdiv" id="div1" align="right">
                            <asp:GridView ID="gvOutboxSentEmail" runat="server" AllowPaging="True" AllowSorting="True"
                                AutoGenerateColumns="False" Width="100%" OnRowDataBound="gvOutboxSentEmail_RowDataBound"
                                OnPageIndexChanging="gvOutboxSentEmail_PageIndexChanging" OnSorting="gvOutboxSentEmail_Sorting"
                                CssClass="fixed_headers" DataKeyNames="Conversation_Id">
                                <Columns>
                                    <asp:BoundField DataField="SrNo" HeaderText="SrNo">
                                        <ItemStyle Width="30px" />
                                    </asp:BoundField>
                                    <asp:BoundField DataField="Master_Id" HeaderText="Process Id" SortExpression="Master_Id">
                                        <ItemStyle Width="30px" />
                                    </asp:BoundField>
                                    <asp:BoundField DataField="Ticket_Id" HeaderText="Ticket_Id" SortExpression="Ticket_Id">
                                        <ItemStyle Width="80px" />
                                    </asp:BoundField>
                                    <asp:BoundField DataField="Date" HeaderText="Date" SortExpression="Date">
                                        <ItemStyle Width="30px" />
                                    </asp:BoundField>
                                    <asp:BoundField DataField="Inbox_Name" HeaderText="Inbox" SortExpression="Inbox_Name">
                                        <ItemStyle Width="150px" />
                                    </asp:BoundField>
                                    <asp:BoundField DataField="From" HeaderText="From" SortExpression="From">
                                        <ItemStyle Width="125px" />
                                    </asp:BoundField>
                                    <asp:BoundField DataField="To" HeaderText="To" SortExpression="To">
                                        <ItemStyle Width="125px" />
                                    </asp:BoundField>
                                    <asp:BoundField DataField="Subject" HeaderText="Subject" SortExpression="Subject">
                                        <ItemStyle Width="450px" />
                                    </asp:BoundField>
                                </Columns>
                                <PagerStyle CssClass="Pager" />
                            </asp:GridView>
                        </div>
                    </ContentTemplate>
                </cc1:TabPanel>
                <cc1:TabPanel ID="TabPanel1" runat="server">
                    <ContentTemplate>
                    </ContentTemplate>
                </cc1:TabPanel>
            </cc1:TabContainer>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
        <ProgressTemplate>
            <div id="progressBackgroundFilter">
            </div>
            <div id="processMessage">
                <asp:ImageButton ImageUrl="/Images/PleaseWait.jpg" runat="server" /><br />
                <div style="display:none">
                    <img src="images/update_progress_1.gif" alt="Processing" /></div>
                Please wait...
            </div>
        </ProgressTemplate>
    </asp:UpdateProgress>
    </form>
    <script language="javascript" type="text/javascript">
        setInterval(function () {
            document.getElementById("lnkRefresh").click();
            if (remMin == 0) {
                remMin = 60;
                remNo--;
            }
            else {
                remMin--;
            }
            if (remNo.toString().length == 1)
                remMin = "0" + remMin;

            document.getElementById('show').innerHTML = "Refreshing in " + remNo + ":" + remMin;
        }, 60000);
        var remNo = 10;
        var remMin = 0;
        function Body_OnLoad(UserName) {
            window.focus();
            if (UserName != "CSA") {
                document.getElementById('spanDash').style.display = "none";
            }
        }
        function ChangeBG(lnk) {
            // Change previously visited link color to another color
            var lnkHistory = document.getElementsByTagName('tr');
            for (var i = 0; i < lnkHistory.length; i++) {
                if (lnkHistory[i].style.cssText == "background-color: lightpink") {
                    lnkHistory[i].style.cssText = "background-color: white";
                }
            }
            // change color for visite link.
            lnk.style.cssText = "background-color: lightpink";
        }
    </script>
</body>
</html>
