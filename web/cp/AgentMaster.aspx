<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_AgentMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
    <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="false" />
    <asp:Panel ID="Panel2" runat="server">
    <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sAgent_Name">Agent Name</asp:ListItem><asp:ListItem Value="sEmp_Code">Emp Code</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtSearch" runat="server" />
    <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
    <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sAgent_Name">Agent Name</asp:ListItem><asp:ListItem Value="sEmp_Code">Emp Code</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtSearch1" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
    <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
    </asp:Panel>
    <cc1:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" TargetControlID="Panel2" />
    <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
      <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Agent"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <asp:DropDownList ID="Search_Agent_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Search_Agent_Name_SelectedIndexChanged" />
        <asp:CheckBox ID="chkDisable" runat="server" Text="Disable" />
        Agent Name <asp:TextBox ID="txtAgentName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldUserName" runat="server" ControlToValidate="txtAgentName" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldUserName" />
        <asp:Button ID="btnResetPswd" runat="server" Text="Reset Password" OnClick="btnResetPswd_Click" CausesValidation="false" />
        <asp:Button ID="btnResetOTPAttempt" runat="server" Text="Reset OTP attempts" OnClick="btnResetOTPAttempt_Click" CausesValidation="false" />
        <asp:Label ID="lblAgentName" runat="server" Visible="false" />
        </ContentTemplate></asp:UpdatePanel>
        Description <asp:TextBox ID="Agent_Desc" runat="server" />
        Emp Code <asp:TextBox ID="Emp_Code" runat="server" />
        Team Leader <asp:DropDownList ID="ddlTeamLead" runat="server" />
        Contact No <asp:TextBox ID="Contact_No" runat="server" />
        Group <asp:DropDownList ID="Group_Id" runat="server" /> <asp:HyperLink ID="ExternalLinkGroupName" runat="server" Text="Group" />
        Extension <asp:DropDownList ID="Extention_No" runat="server" /> <asp:HyperLink ID="ExternalLinkExtentionNo" runat="server" Text="Extension" />
        Process <asp:DropDownList ID="dtProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dtProcessName_SelectedIndexChanged" /> <asp:HyperLink ID="ExternalLinkProcessName" runat="server" Text="Process" />
        Skill Level <asp:TextBox ID="Skill_Level" runat="server" />
        Progressive Process <asp:ListBox ID="Progressive_Process" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="Progressive_Process_SelectedIndexChanged" />
        Campaigns <asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" />
        GSM IP <asp:TextBox ID="GSM_IP" runat="server" />
        GSM SMS Port <asp:TextBox ID="aGSM_SMS_PORT" runat="server" />
        Target <asp:TextBox ID="Agent_Target" runat="server" />
        Concurrent Chats <asp:TextBox ID="Con_Current_Chat" runat="server" />
        IMEI <asp:TextBox ID="IMEI_NO" runat="server" />
        <asp:CheckBox ID="chkChangePassw" runat="server" Text="Change password" />
        <asp:CheckBox ID="chkAnswer_Email" runat="server" Text="Answer e-mail" />
        <asp:CheckBox ID="chkEdit_Calllog" runat="server" Text="Edit call log" />
        <asp:CheckBox ID="chkShow_All_Process_Call" runat="server" Text="Show all process calls" />
        <asp:CheckBox ID="chkViewReport" runat="server" Text="View report" />
        <asp:CheckBox ID="chkView_Custom_Report" runat="server" Text="View custom report" />
        <asp:CheckBox ID="chkExport_Report" runat="server" Text="Export report" />
        <asp:CheckBox ID="Attachment_Mandatory" runat="server" Text="Attachment mandatory" />
        <asp:GridView ID="gvSkillLevel" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvSkillLevel_RowDataBound" OnRowDeleting="gvSkillLevel_RowDeleting" OnRowEditing="gvSkillLevel_RowEditing">
        <Columns>
        <asp:TemplateField HeaderText="Campaign"><ItemTemplate> <asp:DropDownList ID="Campaign_Id" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Skill Level"><ItemTemplate> <asp:TextBox ID="Skill_Level" runat="server" Text='<%# Eval("Skill_Level") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Call Limit"><ItemTemplate> <asp:TextBox ID="Call_limit" runat="server" Text='<%# Eval("Call_limit") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Incoming Calls"><ItemTemplate> <asp:TextBox ID="Incoming_Calls" runat="server" Text='<%# Eval("Incoming_Calls") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" CausesValidation="false" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink3" runat="server" Text="Add Skill Level" OnClick="LinkButtonAddLink3_Click" CausesValidation="false" />
        <asp:GridView ID="gvReportRights" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvReportRights_RowDataBound" OnRowDeleting="gvReportRights_RowDeleting" OnRowEditing="gvReportRights_RowEditing">
        <Columns>
        <asp:TemplateField HeaderText="Report"><ItemTemplate> <asp:DropDownList ID="Report_Id" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" CausesValidation="false" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add Report" OnClick="LinkButtonAddLink1_Click" CausesValidation="false" />
        <asp:GridView ID="gvCustomReportRights" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvCustomReportRights_RowDataBound" OnRowDeleting="gvCustomReportRights_RowDeleting" OnRowEditing="gvCustomReportRights_RowEditing">
        <Columns>
        <asp:TemplateField HeaderText="Custom Report"><ItemTemplate> <asp:DropDownList ID="Report_Id" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" CausesValidation="false" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink2" runat="server" Text="Add Custom Report" OnClick="LinkButtonAddLink2_Click" CausesValidation="false" />
        <asp:GridView ID="gvDashboardRights" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDashboardRights_RowDataBound" OnRowDeleting="gvDashboardRights_RowDeleting" OnRowEditing="gvDashboardRights_RowEditing">
        <Columns>
        <asp:TemplateField HeaderText="Dashboard"><ItemTemplate> <asp:DropDownList ID="Dashboard_Id" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" CausesValidation="false" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink4" runat="server" Text="Add Dashboard" OnClick="LinkButtonAddLink4_Click" CausesValidation="false" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Bulk Update"><ContentTemplate>
        <asp:DropDownList ID="searchProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="searchProcessName_SelectedIndexChanged" />
        <asp:DropDownList ID="searchCampaignName" runat="server" />
        <asp:DropDownList ID="searchTeamLeader" runat="server" />
        <asp:DropDownList ID="searchGroup" runat="server" />
        <asp:Button ID="btnQuery" runat="server" Text="Query" OnClick="btnQuery_Click" CausesValidation="false" />
        <asp:Button ID="btnUpdateData" runat="server" Text="Update" OnClick="btnUpdateData_Click" CausesValidation="false" />
        <asp:Label ID="Label1" runat="server" Text="Set all" />
        <asp:DropDownList ID="searchProcessId0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="searchProcessId0_SelectedIndexChanged" />
        <asp:DropDownList ID="searchCampaignId0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="searchCampaignId0_SelectedIndexChanged" />
        <asp:DropDownList ID="searchTeamLeaderId0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="searchTeamLeaderId0_SelectedIndexChanged" />
        <asp:DropDownList ID="searchGroupId0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="searchGroupId0_SelectedIndexChanged" />
        <asp:DropDownList ID="searchExtensionId0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="searchExtensionId0_SelectedIndexChanged" />
        <asp:GridView ID="gvAgentMaster" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvAgentMaster_RowDataBound">
        <Columns>
        <asp:BoundField DataField="Emp_Code" HeaderText="Emp Code" />
        <asp:TemplateField HeaderText="Agent"><ItemTemplate><asp:TextBox ID="searchAgentName" runat="server" Text='<%# Eval("Agent_Name") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Process"><ItemTemplate><asp:DropDownList ID="searchProcessId" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Campaign"><ItemTemplate><asp:DropDownList ID="searchCampaignId" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Team Leader"><ItemTemplate><asp:DropDownList ID="searchTeamLeaderId" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Group"><ItemTemplate><asp:DropDownList ID="searchGroupId" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Extension"><ItemTemplate><asp:DropDownList ID="searchExtensionId" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
        <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" CausesValidation="false" />
        <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" CausesValidation="false" />
        <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" CausesValidation="false" />
        <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
          <Columns><asp:ButtonColumn CommandName="Edit" Text="Select" /></Columns>
        </asp:DataGrid>
      </ContentTemplate></cc1:TabPanel>
    </cc1:TabContainer>
    <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>
