<%@ Page Title="Manage Dealer API" Language="C#" MasterPageFile="~/Administrator/MasterPage.master" AutoEventWireup="true" EnableEventValidation="false" ValidateRequest="false" Inherits="ManageDealerAPI" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="Server">
    <div class="container-ee">
        <div class="left-nav">
            <asp:ImageButton ID="imgBtnAdd" class="nav-icns" ToolTip="Add" runat="server" ImageUrl="~/img/icons/add.png" OnClick="imgBtnAdd_Click" />
            <asp:ImageButton ID="imgBtnSave" class="nav-icns" ToolTip="Save" runat="server" ImageUrl="~/img/icons/save.png" OnClick="imgBtnSave_Click" ValidationGroup="f" />
            <asp:ImageButton ID="imgBtnCancel" class="nav-icns" ToolTip="Cancel" runat="server" ImageUrl="~/img/icons/cancel.png" OnClick="imgBtnCancel_Click" />
            <asp:ImageButton ID="imgBtnDelete" class="nav-icns" ToolTip="Delete" runat="server" ImageUrl="~/img/icons/delete.png" OnClick="imgBtnDelete_Click" OnClientClick="javascript:return confirm ('Are you sure to Delete!!');" />
            <div class="baarcha"></div>
            <asp:ImageButton ID="imgBtnFirst" class="nav-icns" ToolTip="First" runat="server" ImageUrl="~/img/icons/first.png" OnClick="imgBtnFirst_Click" />
            <asp:ImageButton ID="imgBtnPrevious" class="nav-icns" ToolTip="Previous" runat="server" ImageUrl="~/img/icons/prev.png" OnClick="imgBtnPrevious_Click" />
            <asp:ImageButton ID="imgBtnNext" class="nav-icns" ToolTip="Next" runat="server" ImageUrl="~/img/icons/nextt.png" OnClick="imgBtnNext_Click" />
            <asp:ImageButton ID="imgBtnLast" class="nav-icns" ToolTip="Last" runat="server" ImageUrl="~/img/icons/last.png" OnClick="imgBtnLast_Click" />
            <div class="baarcha"></div>
            <asp:ImageButton ID="ImageButton1" class="nav-icns" ToolTip="Refresh" runat="server" ImageUrl="~/img/refresh.png" CausesValidation="False" OnClientClick="return RefreshPage('ManageDealerAPI');" />
        </div>
        <ajaxToolkit:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" Enabled="True" TargetControlID="Panel2" ExpandControlID="SearcRecord" CollapseControlID="SearcRecord" Collapsed="True" TextLabelID="FRecord" ExpandedText="(Hide Search Records Panel) " CollapsedText="(Show Search Records Panel)" ImageControlID="HideImage1" ExpandedImage="~/img/collapse_blue.jpg" CollapsedImage="~/img/expand_blue.jpg" SuppressPostBack="True" />
        <ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" Enabled="True" HighlightCssClass="validatorCalloutHighlight" TargetControlID="RequiredFieldValidator2" />
        <div class="content-ee">
            <asp:Panel ID="Panel2" runat="server" BorderColor="Black" CssClass="fieldsetPanel" Height="100px" Visible="False" Width="750px">
                <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                    <ContentTemplate>
                        <div>
                            <fieldset><legend>Search Criteria</legend>
                                <div class="row">
                                    <div class="col-md-1">
                                        <asp:DropDownList ID="ddSearch" runat="server" CssClass="form-control">
                                            <asp:ListItem Value="--Select--">--Select--</asp:ListItem>
                                        </asp:DropDownList>
                                    </div>
                                    <div class="col-md-1">
                                        <asp:DropDownList ID="Search_Opr1" runat="server" TabIndex="4" CssClass="form-control" Width="100px" showlabel="False">
                                            <asp:ListItem>Start With</asp:ListItem>
                                            <asp:ListItem>End With</asp:ListItem>
                                            <asp:ListItem>Like</asp:ListItem>
                                            <asp:ListItem>=</asp:ListItem>
                                            <asp:ListItem><></asp:ListItem>
                                            <asp:ListItem>&gt;</asp:ListItem>
                                            <asp:ListItem>&lt;</asp:ListItem>
                                            <asp:ListItem>&gt;=</asp:ListItem>
                                            <asp:ListItem>&lt;=</asp:ListItem>
                                        </asp:DropDownList>
                                    </div>
                                    <div class="col-md-2">
                                        <asp:TextBox ID="txtSearch" runat="server" TabIndex="6" CssClass="textboxes form-control" Width="151px" onkeydown="return (event.keyCode!=13);" Visible="False"></asp:TextBox>
                                    </div>
                                    <input id="Submit1" style="visibility:hidden" tabindex="7" type="button" value="Submit" />
                                    <div class="col-md-2">
                                        <asp:RadioButtonList ID="RadioButtonList1" runat="server" Height="27px" RepeatDirection="Horizontal" TabIndex="9" showlabel="False">
                                            <asp:ListItem>And</asp:ListItem>
                                            <asp:ListItem>Or</asp:ListItem>
                                        </asp:RadioButtonList>
                                    </div>
                                    <div class="col-md-2">
                                        <asp:DropDownList ID="ddSearch1" runat="server" CssClass="form-control" Width="117px" AutoPostBack="True" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged" TabIndex="10" showlabel="False">
                                            <asp:ListItem Value="--Select--">--Select--</asp:ListItem>
                                        </asp:DropDownList>
                                    </div>
                                    <div class="col-md-1">
                                        <asp:DropDownList ID="Search_Opr2" runat="server" TabIndex="12" CssClass="form-control" Width="100px" showlabel="False">
                                            <asp:ListItem>Start With</asp:ListItem>
                                            <asp:ListItem>End With</asp:ListItem>
                                            <asp:ListItem>Like</asp:ListItem>
                                            <asp:ListItem>=</asp:ListItem>
                                            <asp:ListItem><></asp:ListItem>
                                            <asp:ListItem>&gt;</asp:ListItem>
                                            <asp:ListItem>&lt;</asp:ListItem>
                                            <asp:ListItem>&gt;=</asp:ListItem>
                                            <asp:ListItem>&lt;=</asp:ListItem>
                                        </asp:DropDownList>
                                    </div>
                                    <div class="col-md-1">
                                        <asp:TextBox ID="txtSearch1" runat="server" TabIndex="14" Width="151px" onkeydown="return (event.keyCode!=13);" CssClass="textboxes form-control"></asp:TextBox>
                                    </div>
                                    <div class="col-md-1">
                                        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Display="None" ErrorMessage="Please enter Search Text" ValidationGroup="searchvg" Enabled="False"></asp:RequiredFieldValidator>
                                        <asp:Button ID="BtnSearch" runat="server" CssClass="btn btn-safron" TabIndex="15" Text="Search" OnClick="BtnSearch_Click" ValidationGroup="searchvg" />
                                    </div>
                                </div>
                            </fieldset>
                        </div>
                    </ContentTemplate>
                    <Triggers>
                        <asp:AsyncPostBackTrigger ControlID="ddSearch1" EventName="SelectedIndexChanged" />
                        <asp:AsyncPostBackTrigger ControlID="BtnSearch" EventName="Click" />
                    </Triggers>
                </asp:UpdatePanel>
                <input id="Hidden1" style="WIDTH: 48px; HEIGHT: 22px" type="hidden" />
            </asp:Panel>
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <ajaxToolkit:TabContainer ID="TabContainer1" runat="server" ActiveTabIndex="0" CssClass="AjaxTabStyle" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
                        <ajaxToolkit:TabPanel ID="TabPanel1" runat="server" HeaderText="Current Record">
                            <ContentTemplate>
                                <div class="maincontent">
                                    <div class="row">
                                        <div class="col-md-6">
                                            <asp:Label ID="lblUniqueId" runat="server" CssClass="lblUniqueId"></asp:Label>
                                        </div>
                                        <div class="col-md-2">
                                            <strong class="text-success">Access Instructions</strong>
                                        </div>
                                    </div>
                                    <div class="row">
                                        <div class="col-md-5">
                                            <div class="form-group">
                                                <strong class="text-success">ACD Code:</strong>
                                                <asp:Label ID="lblACDCode" runat="server" CssClass="lblUniqueId" ToolTip="Edit"></asp:Label>
                                            </div>
                                            <div class="form-group">
                                                <strong class="text-success">Dealer Name:</strong>
                                                <asp:DropDownList ID="Dealer_Name" runat="server" TabIndex="2" CssClass="form-control"></asp:DropDownList>
                                                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Dealer_Name" Display="None" ErrorMessage="Please enter Dealer Name" ValidationGroup="f"></asp:RequiredFieldValidator>
                                                <ajaxToolkit:ValidatorCalloutExtender ID="RequiredFieldValidator3_ValidatorCalloutExtender" runat="server" Enabled="True" HighlightCssClass="validatorCalloutHighlight" TargetControlID="RequiredFieldValidator3" />
                                            </div>
                                            <div class="form-group">
                                                <strong class="text-success">Lead Percent</strong>
                                                <asp:TextBox ID="Lead_Percent" runat="server" TabIndex="3" CssClass="textboxes form-control" Text="0"></asp:TextBox>
                                                <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="Lead_Percent" Display="None" ErrorMessage="Please Enter Lead Precent" ValidationGroup="f"></asp:RequiredFieldValidator>
                                                <ajaxToolkit:ValidatorCalloutExtender ID="RequiredFieldValidator4_ValidatorCalloutExtender" runat="server" Enabled="True" HighlightCssClass="validatorCalloutHighlight" TargetControlID="RequiredFieldValidator4" />
                                            </div>
                                            <div class="form-group">
                                                <strong class="text-success">Dealer API</strong>
                                                <asp:TextBox ID="Dealer_API" runat="server" TabIndex="15" CssClass="textboxes form-control" TextMode="MultiLine" Height="400px"></asp:TextBox>
                                                <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="Dealer_API" Display="None" ErrorMessage="Please enter Dealer Name" ValidationGroup="f"></asp:RequiredFieldValidator>
                                                <ajaxToolkit:ValidatorCalloutExtender ID="RequiredFieldValidator4_ValidatorCalloutExtender0" runat="server" Enabled="True" TargetControlID="RequiredFieldValidator5" />
                                            </div>
                                        </div>
                                        <div class="col-md-3">
                                            <div class="checkbox">
                                                <asp:CheckBox ID="IsActive" runat="server" TabIndex="12" Text="Is Active?" Checked="True" />
                                            </div>
                                            <div class="checkbox">
                                                <asp:TextBox ID="Process_fields" runat="server" TabIndex="17" CssClass="form-control" TextMode="MultiLine" Height="429px" ReadOnly="True"></asp:TextBox>
                                            </div>
                                        </div>
                                    </div>
                                </div>
                            </ContentTemplate>
                        </ajaxToolkit:TabPanel>
                        <ajaxToolkit:TabPanel ID="TabPanel2" runat="server" HeaderText="Search Grid">
                            <ContentTemplate>
                                <div class="row">
                                    <div class="col-md-1 pull-right">
                                        <div class="dropdown pull-right">
                                            <asp:ImageButton ID="printButton" runat="server" ImageUrl="~/img/printer.png" OnClick="printButton_Click" />
                                            <asp:ImageButton ID="printExcel" runat="server" ImageUrl="~/img/excel.png" OnClick="printExcel_Click" />
                                            <asp:ImageButton ID="printWord" runat="server" ImageUrl="~/img/word.png" OnClick="printWord_Click" Visible="False" />
                                        </div>
                                    </div>
                                </div>
                                <asp:DataGrid ID="dgvSearchGrid" runat="server" AutoGenerateColumns="False" CellPadding="4" GridLines="None" OnItemCommand="dgvSearchGrid_ItemCommand" ForeColor="#333333" Width="100%" CssClass="table table-striped table-bordered">
                                    <AlternatingItemStyle BackColor="White" />
                                    <Columns>
                                        <asp:ButtonColumn ButtonType="LinkButton" CommandName="Edit" HeaderText="Edit" Text="Edit"></asp:ButtonColumn>
                                        <asp:BoundColumn DataField="SrNo" HeaderText="SrNo"></asp:BoundColumn>
                                    </Columns>
                                    <FooterStyle BackColor="#990000" Font-Bold="True" ForeColor="White" />
                                    <HeaderStyle BackColor="#990000" Font-Bold="True" ForeColor="White" />
                                    <ItemStyle BackColor="#FFFBD6" ForeColor="#333333" />
                                    <PagerStyle BackColor="#FFCC66" ForeColor="#333333" HorizontalAlign="Center" />
                                    <SelectedItemStyle BackColor="#FFCC66" Font-Bold="True" ForeColor="Navy" />
                                </asp:DataGrid>
                            </ContentTemplate>
                        </ajaxToolkit:TabPanel>
                    </ajaxToolkit:TabContainer>
                </ContentTemplate>
                <Triggers>
                    <asp:AsyncPostBackTrigger ControlID="TabContainer1" EventName="ActiveTabChanged" />
                </Triggers>
            </asp:UpdatePanel>
        </div>
        <div class="right-nav">
            <asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="False"></asp:Label>
            <asp:Label ID="lblRowId" runat="server" Text="0" Visible="False"></asp:Label>
            <asp:Label ID="lblMode" runat="server" Visible="False"></asp:Label>
            <asp:Label ID="lblAddRight" runat="server" Visible="False"></asp:Label>
            <asp:Label ID="lblEditRight" runat="server" Visible="False"></asp:Label>
            <asp:Label ID="lblDelRight" runat="server" Visible="False"></asp:Label>
        </div>
        <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
            <ProgressTemplate>
                <div class="loader" style="display: block; z-index: 99999999; text-align: center;">
                    <img src="img/rr.gif" />
                </div>
            </ProgressTemplate>
        </asp:UpdateProgress>
    </div>
</asp:Content>
