<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FullEmail" ValidateRequest="false" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
    <div style="width: 100%">
        <div class="border" style="float: left;">
        <asp:Image ID="Image2" ImageUrl="img/Email_re.png" runat="server" />
        <asp:LinkButton ID="lnkReply" Text="Reply" runat="server" Font-Bold="true" ForeColor="#5d062d"></asp:LinkButton>
        <asp:Image ID="Image3" ImageUrl="img/Email_ra.png" runat="server" Style="margin-left: 6px" />
        <asp:LinkButton ID="lnkReplyAll" Font-Bold="true" ForeColor="#5d062d" Text="Reply All"
            runat="server"></asp:LinkButton>
        <asp:Image ID="Image4" ImageUrl="img/Email_ro.png" runat="server" Style="margin-left: 6px" />
        <asp:LinkButton ID="lnkForward" Font-Bold="true" Text="Forward" ForeColor="#5d062d"
            runat="server"></asp:LinkButton>
            <asp:Label ID="lblSrNo" runat="server" Visible="false" CssClass="fontcont"></asp:Label>
            <asp:Label ID="lblTicketId" runat="server" Visible="false" CssClass="fontcont"></asp:Label>
        &nbsp;
        <asp:Label ID="lblMasterId" runat="server" Visible="false" CssClass="fontcont"></asp:Label>
        </div>
        <div class="float-left" style=" float:left;width:130px; height:24px;z-index: 100;">
            <asp:Button ID="ImgBtnSearch1" Text="Unlink from Master" runat="server" Visible="false"
                 ToolTip="Unlink from master" OnClick="ImgBtnSearch1_Click" />
        </div>
        <div class="float-left" style=" float:left;width:130px; height:24px;z-index: 100;">
            <asp:Button ID="ImgBtnSearch" Text="Link with Master" runat="server" Visible="false"
                 ToolTip="Link with master" />
        </div>
        <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" PopupControlID="Panel3"
            TargetControlID="AddNew" BackgroundCssClass="modalBackground1">
        </cc1:ModalPopupExtender>
        <asp:Label ID="lblFromEMail" runat="server" Visible="false" CssClass="text-001" /><br />
        <div class="eMail-clear"></div>
        <div class="eMail-01">
            <div style="padding: 5px;">
                From<div class="q-roundbdr-write-one-head-plain" style="position:absolute;margin-top:-18px;margin-left:50px;width:200px;height:16px; z-index:100;overflow-y: hidden;">
                                    <asp:TextBox ID="FollowupDate" runat="server" Width="198" Enabled="true" style="border:none;margin-left:-4px;" />
                                    <cc1:CalendarExtender ID="FollowupDate_CalendarExtender" Enabled="true"
                                        Format="dd/MM/yyyy" runat="server" TargetControlID="FollowupDate" />
                                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" ControlToValidate="FollowupDate"
                                        Enabled="false" ValidationGroup="SalesInfo" runat="server" ErrorMessage="*" />
                                    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" TargetControlID="RequiredFieldValidator1"
                                        runat="server" />
                                </div>
                                <div class="q-roundbdr-write-one-head-plain" style="position:absolute;margin-top:-34px;margin-left:220px;width:200px;height:14px; z-index:100;overflow-y: hidden;">
                                    <asp:TextBox ID="Assign_To_Br" runat="server" Width="198" Enabled="false" style="border:none;margin-left:-4px;" />
                                </div>
            </div>
        </div>
        <div class="eMail-02">
            <div style="padding: 5px;">
                <asp:Label ID="lblToEMail" Width="600" Font-Bold="true" Visible="false" runat="server" /></div>
        </div>
        <div class="eMail-02" style="overflow-y: scroll; height: 25px; float: left;">
            <div style="padding: 5px;">
                <span class="text-001">Follow Up Date </span>
                <div style="position: relative; left: 132px;">
                 
                    <asp:Button ID="btnFollowup" Text="Ok" OnClick="btnFollowup_Click" runat="server" />
                    <asp:Button ID="btnremoveFollowup" Text="Remove" OnClick="btnremoveFollowup_Click"
                        runat="server" />
                </div>
            </div>
        </div>
        <div class="eMail-02">
            <div style="padding: 5px;">
                <asp:Label ID="lblEmailCc" Font-Bold="true" Visible="false" runat="server" /></div>
        </div>
        <div class="eMail-02" style="display: none">
            <div style="padding: 5px;">
                <asp:Label ID="lblBcc" Width="600" runat="server" /></div>
        </div>
        <div class="eMail-02">
            <div style="padding: 5px;">
                <asp:Label ID="lblDate" Width="600" Visible="false" runat="server" /></div>
        </div>
        <div class="eMail-02">
            <div style="padding: 5px;">
                <asp:Label ID="lblSubject" Width="600" Font-Bold="true" runat="server" /></div>
        </div>
        <div class="eMail-02">
            <div style="padding: 5px;">
                <asp:Repeater ID="gvDocument" runat="server" Visible="False">
                    <HeaderTemplate>
                        <table border="0" width="100%" >
                    </HeaderTemplate>
                    <ItemTemplate>
                        <tr>
                            <td style="width: 5px; vertical-align: top;">
                                Attachment :
                            </td>
                            <td style="width: 5px; vertical-align: top;">
                                <asp:LinkButton ID="file" runat="server" ForeColor="Maroon" Text='<%# DataBinder.Eval(Container.DataItem,"Attachement_Name")%>'></asp:LinkButton>
                                &nbsp;|
                            </td>
                        </tr>
                    </ItemTemplate>
                    <FooterTemplate>
                        </table>
                    </FooterTemplate>
                </asp:Repeater></div>
        </div>
        <asp:Label ID="lblMsg" ForeColor="Red" runat="server" Text=""></asp:Label>
        <div class="eMail-clear">
        </div>
    </div>
    <div style="width: 100%; height: 335px;">
        <iframe id="EmailContent" runat="server" frameborder="0" height="100%" width="100%">
        </iframe>
    </div>
    <div style="width: 100%;">
        <asp:GridView ID="gvOutboxEmail" runat="server" AutoGenerateColumns="False" AllowSorting="True"
            Width="100%" DataKeyNames="Conversation_Id" PageSize="7" HeaderStyle-BackColor="#5d062d"
            HeaderStyle-ForeColor="White" HeaderStyle-Height="25" HeaderStyle-Font-Bold="true"
            AllowPaging="false" EmptyDataText="There is no data in the list." OnRowDataBound="gvOutboxEmail_RowDataBound"
            CellPadding="2" OnSorting="gvOutboxEmail_Sorting">
            <Columns>
                <asp:BoundField HeaderText="SrNo" HeaderStyle-HorizontalAlign="Left" DataField="SrNo"
                    SortExpression="To">
                    <ItemStyle Width="40px" HorizontalAlign="Left" />
                </asp:BoundField>
                <asp:BoundField HeaderText="Type" HeaderStyle-HorizontalAlign="Left" DataField="Conversation_Sub_Type"
                    SortExpression="To">
                    <ItemStyle Width="60px" HorizontalAlign="Left" />
                </asp:BoundField>
                <asp:BoundField HeaderText="Subject" HeaderStyle-HorizontalAlign="Left" DataField="Subject"
                    SortExpression="To">
                    <ItemStyle Width="555px" HorizontalAlign="Left" />
                </asp:BoundField>
                <asp:BoundField HeaderText="From" HeaderStyle-HorizontalAlign="Left" DataField="From"
                    SortExpression="From">
                    <ItemStyle Width="150px" HorizontalAlign="Left" />
                </asp:BoundField>
                <asp:BoundField HeaderText="To" HeaderStyle-HorizontalAlign="Left" DataField="To"
                    SortExpression="To">
                    <ItemStyle Width="150px" HorizontalAlign="Left" />
                </asp:BoundField>
                <asp:BoundField HeaderText="Received Date" HeaderStyle-HorizontalAlign="Left" DataField="Date"
                    SortExpression="Date">
                    <ItemStyle Width="130px" HorizontalAlign="Left" />
                </asp:BoundField>
                <asp:BoundField HeaderText="Inbox Name" HeaderStyle-HorizontalAlign="Left" DataField="Inbox_Name"
                    SortExpression="Inbox_Name">
                    <ItemStyle Width="130px" HorizontalAlign="Left" />
                </asp:BoundField>
            </Columns>
        </asp:GridView>
    </div>
    <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="img/selectall-150p.PNG"
        CausesValidation="False" />
    <asp:Panel ID="Panel3" Style="width: 700px; height: 350px;" runat="server">
        <asp:PlaceHolder ID="PlaceHolder1" runat="server"></asp:PlaceHolder>
        <asp:Button ID="btnSearch" class="tab-submit-01" OnClick="btnSearch_Click" runat="server"
            Text="Search" />
        <asp:GridView ID="gvSearchResult" runat="server" AutoGenerateColumns="False" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging"
            Width="100%" PageSize="5" HeaderStyle-BackColor="#5d062d" HeaderStyle-ForeColor="White"
            HeaderStyle-Height="30" HeaderStyle-Font-Bold="true" AllowPaging="true" EmptyDataText="There is no data in the list.">
            <Columns>
                <asp:CommandField ShowSelectButton="True" SelectText="Select" />
                <asp:BoundField HeaderText="Sr No" HeaderStyle-HorizontalAlign="Left" DataField="Sr_No"
                    HeaderStyle-Font-Size="14px" />
                <asp:BoundField HeaderText="Master ID" HeaderStyle-HorizontalAlign="Left" DataField="Master_Id"
                    HeaderStyle-Font-Size="14px" />
                <asp:BoundField HeaderText="Mobile No." HeaderStyle-HorizontalAlign="Left" DataField="Phone_No"
                    HeaderStyle-Font-Size="14px" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <span id="AddNew" runat="server"></span>
    </form>
</body>
</html>
