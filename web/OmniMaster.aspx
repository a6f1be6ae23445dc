<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="OmniMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblRowId" runat="server" Text="0" /> <asp:Label ID="lblMode" runat="server" Text="Edit" /> <asp:Label ID="lblCurrentPosition" runat="server" Text="1" /> <asp:Label ID="lblAddRight" runat="server" /> <asp:Label ID="lblEditRight" runat="server" /> <asp:Label ID="lblDelRight" runat="server" /> <asp:Label ID="lblProcessId" runat="server" /> <asp:Label ID="lblCampaignId" runat="server" /> <asp:Label ID="lblOmniId" runat="server" Text="0" />
<asp:ImageButton ID="imgBtnAdd" runat="server" AlternateText="Add" OnClick="imgBtnAdd_Click" /> <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" /> <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" /> <asp:ImageButton ID="imgBtnDelete" runat="server" AlternateText="Delete" OnClick="imgBtnDelete_Click" /> <asp:ImageButton ID="imgBtnFirst" runat="server" AlternateText="First" OnClick="imgBtnFirst_Click" /> <asp:ImageButton ID="imgBtnPrevious" runat="server" AlternateText="Previous" OnClick="imgBtnPrevious_Click" /> <asp:ImageButton ID="imgBtnNext" runat="server" AlternateText="Next" OnClick="imgBtnNext_Click" /> <asp:ImageButton ID="imgBtnLast" runat="server" AlternateText="Last" OnClick="imgBtnLast_Click" />
<cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Facebook"><ContentTemplate>
Process <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" /> Campaign <asp:DropDownList ID="ddlCampaignName" runat="server" /><br />
txtFBPageId <asp:TextBox ID="txtFBPageId" runat="server" /><br />
txtFBPageName <asp:TextBox ID="txtFBPageName" runat="server" /><br />
txtFBAppId <asp:TextBox ID="txtFBAppId" runat="server" /><br />
txtFBAppName <asp:TextBox ID="txtFBAppName" runat="server" /><br />
txtFBAppSecret <asp:TextBox ID="txtFBAppSecret" runat="server" /><br />
txtFBUserAccessToken <asp:TextBox ID="txtFBUserAccessToken" runat="server" /><br />
Fb_Page_Access_Token <asp:TextBox ID="Fb_Page_Access_Token" runat="server" /><br />
Fb_User_Id <asp:TextBox ID="Fb_User_Id" runat="server" /><br />
FbAutoResponse <asp:TextBox ID="FbAutoResponse" runat="server" /><br />
txtClientDomain <asp:TextBox ID="txtClientDomain" runat="server" /><br />
txtAgentUrl <asp:TextBox ID="txtAgentUrl" runat="server" /><br />
txtEmailId <asp:TextBox ID="txtEmailId" runat="server" /><br />
<asp:CheckBox ID="chkActive" runat="server" Text="Active" /><br />
ddlThanksTemplate <asp:DropDownList ID="ddlThanksTemplate" runat="server" /><br />
ddlAgentNotAvailable <asp:DropDownList ID="ddlAgentNotAvailable" runat="server" /><br />
ddlEmailConfiguredTo <asp:DropDownList ID="ddlEmailConfiguredTo" runat="server" /><br />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Twitter"><ContentTemplate>
twTweeterAppId <asp:TextBox ID="twTweeterAppId" runat="server" /><br />
twTweeterId <asp:TextBox ID="twTweeterId" runat="server" /><br />
twAutoResponse <asp:TextBox ID="twAutoResponse" runat="server" /><br />
twDirectMessage <asp:TextBox ID="twDirectMessage" runat="server" /><br />
twApiKey <asp:TextBox ID="twApiKey" runat="server" /><br />
twApiSecret <asp:TextBox ID="twApiSecret" runat="server" /><br />
twAccToken <asp:TextBox ID="twAccToken" runat="server" /><br />
twAccTokenSecret <asp:TextBox ID="twAccTokenSecret" runat="server" /><br />
twEnvName <asp:TextBox ID="twEnvName" runat="server" /><br />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="WhatsApp"><ContentTemplate>
WhatsApp_User_Id <asp:TextBox ID="WhatsApp_User_Id" runat="server" /><br />
WhatsApp_Pwd <asp:TextBox ID="WhatsApp_Pwd" runat="server" /><br />
WhatsAppNo <asp:TextBox ID="WhatsAppNo" runat="server" /><br />
WhatsAppAutoResponse <asp:TextBox ID="WhatsAppAutoResponse" runat="server" /><br />
WA_Solution_Provider <asp:DropDownList ID="WA_Solution_Provider" runat="server"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList><br />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Chat"><ContentTemplate>Auto_Reply_Chat <asp:TextBox ID="Auto_Reply_Chat" runat="server" /></ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Search"><ContentTemplate>
<asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="Xomni.Client_Domain">Client Domain</asp:ListItem><asp:ListItem Value="Xomni.Email_Id">Email Id</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtSearch" runat="server" />
<asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList ID="ddSearch1" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="Xomni.Client_Domain">Client Domain</asp:ListItem><asp:ListItem Value="Xomni.Email_Id">Email Id</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtSearch1" runat="server" />
<asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" />
<asp:ImageButton ID="printButton" runat="server" AlternateText="Print" OnClick="printButton_Click" /> <asp:ImageButton ID="printExcel" runat="server" AlternateText="Excel" OnClick="printExcel_Click" /> <asp:ImageButton ID="printWord" runat="server" AlternateText="Word" OnClick="printWord_Click" />
<asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand"><Columns><asp:ButtonColumn CommandName="Edit" Text="Select" /></Columns></asp:DataGrid>
</ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
</asp:Content>
