<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_ProcessCreation" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblRowId" runat="server" Text="0" /> <asp:Label ID="lblMode" runat="server" Text="Edit" /> <asp:Label ID="lblCurrentPosition" runat="server" Text="1" /> <asp:Label ID="lblAddRight" runat="server" Text="" /> <asp:Label ID="lblEditRight" runat="server" Text="" /> <asp:Label ID="lblDelRight" runat="server" Text="" /> <asp:Label ID="CopyProcess" runat="server" Text="false" />
Pid <asp:TextBox ID="txtPid" runat="server" ReadOnly="true" /> Name <asp:TextBox ID="txtProcessName" runat="server" />
<asp:ImageButton ID="imgBtnAdd" runat="server" AlternateText="Add" OnClick="imgBtnAdd_Click" /> <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" /> <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" /> <asp:ImageButton ID="imgBtnDelete" runat="server" AlternateText="Delete" OnClick="imgBtnDelete_Click" /> <asp:ImageButton ID="imgBtnFirst" runat="server" AlternateText="First" OnClick="imgBtnFirst_Click" /> <asp:ImageButton ID="imgBtnPrevious" runat="server" AlternateText="Previous" OnClick="imgBtnPrevious_Click" /> <asp:ImageButton ID="imgBtnNext" runat="server" AlternateText="Next" OnClick="imgBtnNext_Click" /> <asp:ImageButton ID="imgBtnLast" runat="server" AlternateText="Last" OnClick="imgBtnLast_Click" />
<asp:ImageButton ID="printMaster" runat="server" AlternateText="Print Master" OnClick="printMaster_Click" /> <asp:ImageButton ID="printLog" runat="server" AlternateText="Print Log" OnClick="prinLog_Click" /> <asp:Button ID="btnCopy" runat="server" Text="Copy" OnClick="btnCopy_Click" />
<cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Process"><ContentTemplate>
<asp:DropDownList ID="ProcessMasterList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ProcessMasterList_SelectedIndexChanged" /><br />
<asp:DropDownList ID="ddlScript" runat="server"></asp:DropDownList><br />
<asp:DropDownList ID="Agent_Dashboard_Script" runat="server"></asp:DropDownList><br />
<asp:DropDownList ID="Context_Value" runat="server"></asp:DropDownList><br />
<asp:DropDownList ID="Default_Disposition" runat="server"></asp:DropDownList><br />
<asp:DropDownList ID="Primary_Key_Field" runat="server"></asp:DropDownList><br />
<asp:DropDownList ID="Process_Status" runat="server"><asp:ListItem>Active</asp:ListItem><asp:ListItem>Inactive</asp:ListItem><asp:ListItem>Closed</asp:ListItem></asp:DropDownList><br />
<asp:DropDownList ID="Dial_Option" runat="server"><asp:ListItem>Default</asp:ListItem><asp:ListItem>Progressive</asp:ListItem><asp:ListItem>Predictive</asp:ListItem><asp:ListItem>Preview</asp:ListItem></asp:DropDownList><br />
<asp:DropDownList ID="Heading_Text_Align" runat="server"><asp:ListItem>Left</asp:ListItem><asp:ListItem>Center</asp:ListItem><asp:ListItem>Right</asp:ListItem></asp:DropDownList><br />
<asp:HyperLink ID="ExternalLinkProcessScript" runat="server" Text="Script" /> <asp:HyperLink ID="ExternalLinkDashBoardScript" runat="server" Text="Dashboard Script" /> <asp:HyperLink ID="ExternalLinkContext" runat="server" Text="Context" /><br />
<asp:Button ID="btnBackColor" runat="server" Text="Colour" /><br />
Agent_CallLog_Report_Days <asp:TextBox ID="Agent_CallLog_Report_Days" runat="server" /><br />
<asp:CheckBox ID="Agent_Can_Delete_Attachment" runat="server" Text="Agent_Can_Delete_Attachment" /><br />
<asp:CheckBox ID="Agent_Name_In_wav_file" runat="server" Text="Agent_Name_In_wav_file" /><br />
<asp:CheckBox ID="Agent_Play_Recording" runat="server" Text="Agent_Play_Recording" /><br />
<asp:CheckBox ID="Allow_Agent_Transfer" runat="server" Text="Allow_Agent_Transfer" /><br />
<asp:CheckBox ID="Allow_Agent_View_Queue_Status" runat="server" Text="Allow_Agent_View_Queue_Status" /><br />
<asp:CheckBox ID="Allow_Call_Transfer" runat="server" Text="Allow_Call_Transfer" /><br />
<asp:CheckBox ID="Allow_Callback_Reshedule" runat="server" Text="Allow_Callback_Reshedule" /><br />
<asp:CheckBox ID="Allow_Edit_Once_Only" runat="server" Text="Allow_Edit_Once_Only" /><br />
<asp:CheckBox ID="Allow_NewLead_Button" runat="server" Text="Allow_NewLead_Button" /><br />
<asp:CheckBox ID="Allow_Set_Callback" runat="server" Text="Allow_Set_Callback" /><br />
<asp:CheckBox ID="Allow_Set_DNC" runat="server" Text="Allow_Set_DNC" /><br />
<asp:CheckBox ID="Auto_Assign_Email" runat="server" Text="Auto_Assign_Email" /><br />
<asp:CheckBox ID="Auto_Save" runat="server" Text="Auto_Save" /><br />
Auto_Save_Time_Interval <asp:TextBox ID="Auto_Save_Time_Interval" runat="server" /><br />
<asp:CheckBox ID="Call_From_Existing_Data" runat="server" Text="Call_From_Existing_Data" /><br />
<asp:CheckBox ID="Call_Log_Report_Only_Excel" runat="server" Text="Call_Log_Report_Only_Excel" /><br />
Call_back_Interval_Time <asp:TextBox ID="Call_back_Interval_Time" runat="server" /><br />
Callback_Popup_Time <asp:TextBox ID="Callback_Popup_Time" runat="server" /><br />
Campaign_Dashboard_Refresh_Interval <asp:TextBox ID="Campaign_Dashboard_Refresh_Interval" runat="server" /><br />
<asp:CheckBox ID="Campaign_In_wav_File" runat="server" Text="Campaign_In_wav_File" /><br />
<asp:CheckBox ID="Check_Callback_On_Preview" runat="server" Text="Check_Callback_On_Preview" /><br />
<asp:CheckBox ID="Check_DNC" runat="server" Text="Check_DNC" /><br />
<asp:CheckBox ID="Dial_AlternateNo" runat="server" Text="Dial_AlternateNo" /><br />
<asp:CheckBox ID="Dial_Randomly" runat="server" Text="Dial_Randomly" /><br />
<asp:CheckBox ID="Disable_Dial_Pad" runat="server" Text="Disable_Dial_Pad" /><br />
<asp:CheckBox ID="Dispose_Call_On_Wrapup" runat="server" Text="Dispose_Call_On_Wrapup" /><br />
<asp:CheckBox ID="Duplicate_No_In_Campaign" runat="server" Text="Duplicate_No_In_Campaign" /><br />
<asp:CheckBox ID="Duplicate_No_In_Process" runat="server" Text="Duplicate_No_In_Process" /><br />
<asp:CheckBox ID="Duplicate_no_in_file" runat="server" Text="Duplicate_no_in_file" /><br />
<asp:CheckBox ID="Edit_PhoneNo" runat="server" Text="Edit_PhoneNo" /><br />
<asp:CheckBox ID="Enable_ATransfer" runat="server" Text="Enable_ATransfer" /><br />
<asp:CheckBox ID="Enable_Attachment_Master" runat="server" Text="Enable_Attachment_Master" /><br />
<asp:CheckBox ID="Enable_Last_Campaign_Save" runat="server" Text="Enable_Last_Campaign_Save" /><br />
<asp:CheckBox ID="Enable_Show_Detail" runat="server" Text="Enable_Show_Detail" /><br />
<asp:CheckBox ID="Hide_Branch_At_Agent" runat="server" Text="Hide_Branch_At_Agent" /><br />
<asp:CheckBox ID="Hide_Phone_No" runat="server" Text="Hide_Phone_No" /><br />
<asp:CheckBox ID="IsBackend" runat="server" Text="IsBackend" /><br />
<asp:CheckBox ID="IsBranch_Mandatory" runat="server" Text="IsBranch_Mandatory" /><br />
<asp:CheckBox ID="IsMulti_ACD_Login" runat="server" Text="IsMulti_ACD_Login" /><br />
<asp:CheckBox ID="Maintain_Calling_Batch" runat="server" Text="Maintain_Calling_Batch" /><br />
<asp:CheckBox ID="Mask_Email_Id" runat="server" Text="Mask_Email_Id" /><br />
Max_Try_For_AutoCallBack <asp:TextBox ID="Max_Try_For_AutoCallBack" runat="server" /><br />
<asp:CheckBox ID="No_Callback_On_Manual" runat="server" Text="No_Callback_On_Manual" /><br />
<asp:CheckBox ID="Open_Details_On_Ring" runat="server" Text="Open_Details_On_Ring" /><br />
<asp:CheckBox ID="Open_Search_If_RecordNotExist" runat="server" Text="Open_Search_If_RecordNotExist" /><br />
Popup_Length <asp:TextBox ID="Popup_Length" runat="server" /><br />
Preview_Max_Record <asp:TextBox ID="Preview_Max_Record" runat="server" /><br />
<asp:CheckBox ID="Process_Name_In_wav_File" runat="server" Text="Process_Name_In_wav_File" /><br />
Process_Prefix_To_Dial <asp:TextBox ID="Process_Prefix_To_Dial" runat="server" /><br />
Process_Recording_Folder <asp:TextBox ID="Process_Recording_Folder" runat="server" /><br />
Refresh_Interval <asp:TextBox ID="Refresh_Interval" runat="server" /><br />
<asp:CheckBox ID="Save_Email_To_TMS" runat="server" Text="Save_Email_To_TMS" /><br />
<asp:CheckBox ID="Save_next_On_auto_Save" runat="server" Text="Save_next_On_auto_Save" /><br />
<asp:CheckBox ID="Show_Process_Script_Automatic" runat="server" Text="Show_Process_Script_Automatic" /><br />
Software_BackColor <asp:TextBox ID="Software_BackColor" runat="server" /><br />
<asp:CheckBox ID="Stop_Call_Back" runat="server" Text="Stop_Call_Back" /><br />
<asp:CheckBox ID="chkAgentDialing" runat="server" Text="chkAgentDialing" /><br />
<asp:CheckBox ID="chkCallback_AgentMapping" runat="server" Text="chkCallback_AgentMapping" /><br />
<asp:CheckBox ID="chkCallback_FromAnyCampaign" runat="server" Text="chkCallback_FromAnyCampaign" /><br />
<asp:CheckBox ID="chkEnableCallStatus" runat="server" Text="chkEnableCallStatus" /><br />
<asp:CheckBox ID="chkManulDialing" runat="server" Text="chkManulDialing" /><br />
txtFontSize <asp:TextBox ID="txtFontSize" runat="server" /><br />
txtLogColumns <asp:TextBox ID="txtLogColumns" runat="server" /><br />
txtMasterColumns <asp:TextBox ID="txtMasterColumns" runat="server" /><br />
<asp:TextBox ID="Old_Max_Try_For_AutoCallBack" runat="server" Visible="false" /><br />
Calling Order <asp:TextBox ID="Calling_Order_By" runat="server" ReadOnly="true" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Groups"><ContentTemplate>
<asp:GridView ID="gvGroupName" runat="server" AutoGenerateColumns="false"><Columns>
<asp:TemplateField HeaderText="Group_Name"><ItemTemplate> <asp:TextBox ID="Group_Name" runat="server" Text='<%# Eval("Group_Name") %>' AutoPostBack="true" OnTextChanged="GroupName_TextChanged" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Combobox_Values"><ItemTemplate> <asp:TextBox ID="Combobox_Values" runat="server" Text='<%# Eval("Combobox_Values") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Validation_Value"><ItemTemplate> <asp:TextBox ID="Validation_Value" runat="server" Text='<%# Eval("Validation_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Default_Open"><ItemTemplate> <asp:DropDownList ID="Default_Open" runat="server" SelectedValue='<%# Eval("Default_Open") %>' AutoPostBack="true" OnSelectedIndexChanged="Default_Open_SelectedIndexChanged"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:TextBox ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Is_Compulsory"><ItemTemplate> <asp:CheckBox ID="Is_Compulsory" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Is_Compulsory")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Show_heading"><ItemTemplate> <asp:CheckBox ID="Show_heading" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Show_heading")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="No_Of_Column"><ItemTemplate> <asp:TextBox ID="No_Of_Column" runat="server" Text='<%# Eval("No_Of_Column") %>' /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddGroup" runat="server" Text="Add Group" OnClick="LinkButtonAddGroup_Click" />
<asp:GridView ID="gvProcessBreak" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvProcessBreak_RowDataBound"><Columns>
<asp:TemplateField HeaderText="Break_ID"><ItemTemplate> <asp:DropDownList ID="Break_ID" runat="server" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddProcessBreak" runat="server" Text="Add Break" OnClick="LinkButtonAddProcessBreak_Click" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Dispositions"><ContentTemplate>
<asp:GridView ID="gvCallStatus" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvCallStatus_RowDataBound"><Columns>
<asp:TemplateField HeaderText="Call_Status"><ItemTemplate> <asp:TextBox ID="Call_Status" runat="server" Text='<%# Eval("Call_Status") %>' AutoPostBack="true" OnTextChanged="CallStatus_TextChanged" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Email_Id"><ItemTemplate> <asp:TextBox ID="Email_Id" runat="server" Text='<%# Eval("Email_Id") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Back_Color"><ItemTemplate> <asp:TextBox ID="Back_Color" runat="server" Text='<%# Eval("Back_Color") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="User_Selectable"><ItemTemplate> <asp:CheckBox ID="User_Selectable" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("User_Selectable")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Agent_Selectable"><ItemTemplate> <asp:CheckBox ID="Agent_Selectable" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Agent_Selectable")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="AutoCallback_Days"><ItemTemplate> <asp:TextBox ID="AutoCallback_Days" runat="server" Text='<%# Eval("AutoCallback_Days") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="AutoCallback_Hrs"><ItemTemplate> <asp:TextBox ID="AutoCallback_Hrs" runat="server" Text='<%# Eval("AutoCallback_Hrs") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="AutoCallback_Mins"><ItemTemplate> <asp:TextBox ID="AutoCallback_Mins" runat="server" Text='<%# Eval("AutoCallback_Mins") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Script_Id"><ItemTemplate> <asp:DropDownList ID="Script_Id" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="IsSetCallback"><ItemTemplate> <asp:CheckBox ID="IsSetCallback" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("IsSetCallback")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="SetCallbackNotRequired"><ItemTemplate> <asp:CheckBox ID="SetCallbackNotRequired" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("SetCallbackNotRequired")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="No_Did_SMS"><ItemTemplate> <asp:CheckBox ID="No_Did_SMS" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("No_Did_SMS")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Sub_Dispositions"><ItemTemplate> <asp:TextBox ID="Sub_Dispositions" runat="server" Text='<%# Eval("Sub_Dispositions") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Sub_Disposition_Required"><ItemTemplate> <asp:CheckBox ID="Sub_Disposition_Required" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Sub_Disposition_Required")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Map_To_Agent"><ItemTemplate> <asp:CheckBox ID="Map_To_Agent" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Map_To_Agent")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Attachment_Mandatory"><ItemTemplate> <asp:CheckBox ID="Attachment_Mandatory" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Attachment_Mandatory")) %>' /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddCallDisposition" runat="server" Text="Add Disposition" OnClick="LinkButtonAddCallDisposition_Click" />
<asp:TextBox ID="Disposition_Script" runat="server" TextMode="MultiLine" />
<asp:GridView ID="gvProcessHangupCause" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvProcessHangupCause_RowDataBound"><Columns>
<asp:TemplateField HeaderText="HangupCause_Code"><ItemTemplate> <asp:DropDownList ID="HangupCause_Code" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="AutoCallback_Days"><ItemTemplate> <asp:TextBox ID="AutoCallback_Days" runat="server" Text='<%# Eval("AutoCallback_Days") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="AutoCallback_Hrs"><ItemTemplate> <asp:TextBox ID="AutoCallback_Hrs" runat="server" Text='<%# Eval("AutoCallback_Hrs") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="AutoCallback_Mins"><ItemTemplate> <asp:TextBox ID="AutoCallback_Mins" runat="server" Text='<%# Eval("AutoCallback_Mins") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Total_Mins"><ItemTemplate> <asp:TextBox ID="Total_Mins" runat="server" Text='<%# Eval("Total_Mins") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddHangupCause" runat="server" Text="Add Hangup Cause" OnClick="LinkButtonAddHangupCause_Click" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Links"><ContentTemplate>
<asp:GridView ID="gvExternalLink" runat="server" AutoGenerateColumns="false"><Columns>
<asp:TemplateField HeaderText="Link_Desc"><ItemTemplate> <asp:TextBox ID="Link_Desc" runat="server" Text='<%# Eval("Link_Desc") %>' AutoPostBack="true" OnTextChanged="Link_Desc_TextChanged" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Link_Url"><ItemTemplate> <asp:TextBox ID="Link_Url" runat="server" Text='<%# Eval("Link_Url") %>' AutoPostBack="true" OnTextChanged="txtRate_TextChanged" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add Link" OnClick="LinkButtonAddLink_Click" />
Zendesk_URL <asp:TextBox ID="Zendesk_URL" runat="server" /><br />Zendesk_UserName <asp:TextBox ID="Zendesk_UserName" runat="server" /><br />Evvatra_User <asp:TextBox ID="Evvatra_User" runat="server" /><br />Evvatra_Pass <asp:TextBox ID="Evvatra_Pass" runat="server" /><asp:TextBox ID="Zendesk_Password" runat="server" TextMode="Password" /><asp:CheckBox ID="Use_Evvatra" runat="server" Text="Use_Evvatra" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Master Table"><ContentTemplate>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowDeleting="gvDetails_RowDeleting" OnRowEditing="gvDetails_RowEditing"><Columns>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order_No"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Description"><ItemTemplate> <asp:TextBox ID="Field_Description" runat="server" Text='<%# Eval("Field_Description") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:TextBox ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Type"><ItemTemplate> <asp:DropDownList ID="Field_Type" runat="server" SelectedValue='<%# Eval("Field_Type") %>' AutoPostBack="true" OnSelectedIndexChanged="Field_Type_SelectedIndexChanged"><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>nVarchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem><asp:ListItem>Date</asp:ListItem><asp:ListItem>Bool</asp:ListItem><asp:ListItem>Phone No</asp:ListItem><asp:ListItem>EMail</asp:ListItem><asp:ListItem>Text</asp:ListItem><asp:ListItem>Auto Increment</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Decimal_Length"><ItemTemplate> <asp:TextBox ID="Decimal_Length" runat="server" Text='<%# Eval("Decimal_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Type"><ItemTemplate> <asp:DropDownList ID="Control_Type" runat="server" SelectedValue='<%# Eval("Control_Type") %>' AutoPostBack="true" OnSelectedIndexChanged="Control_Type_SelectedIndexChanged"><asp:ListItem>Text Box</asp:ListItem><asp:ListItem>Label</asp:ListItem><asp:ListItem>List Box</asp:ListItem><asp:ListItem>Combo Box</asp:ListItem><asp:ListItem>Radio Button</asp:ListItem><asp:ListItem>Hyper Link</asp:ListItem><asp:ListItem>Check Box</asp:ListItem><asp:ListItem>Date Time Picker</asp:ListItem><asp:ListItem>Html Editor</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem><asp:ListItem>None</asp:ListItem><asp:ListItem>File Upload</asp:ListItem><asp:ListItem>Time</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Lines"><ItemTemplate> <asp:DropDownList ID="Control_Lines" runat="server" SelectedValue='<%# Eval("Control_Lines") %>'><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Width"><ItemTemplate> <asp:TextBox ID="Control_Width" runat="server" Text='<%# Eval("Control_Width") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Combo_Value"><ItemTemplate> <asp:TextBox ID="Combo_Value" runat="server" Text='<%# Eval("Combo_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="By_Other_DB"><ItemTemplate> <asp:CheckBox ID="By_Other_DB" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("By_Other_DB")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Group_Name"><ItemTemplate> <asp:DropDownList ID="Group_Name" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Default_Value"><ItemTemplate> <asp:TextBox ID="Default_Value" runat="server" Text='<%# Eval("Default_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Allow_Null"><ItemTemplate> <asp:CheckBox ID="Allow_Null" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Allow_Null")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Unique_Field"><ItemTemplate> <asp:CheckBox ID="Unique_Field" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Unique_Field")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Agent_Editable"><ItemTemplate> <asp:CheckBox ID="Agent_Editable" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Agent_Editable")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Agent_Visible"><ItemTemplate> <asp:CheckBox ID="Agent_Visible" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Agent_Visible")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="User_Editable"><ItemTemplate> <asp:CheckBox ID="User_Editable" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("User_Editable")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Calling_Order_By_New"><ItemTemplate> <asp:TextBox ID="Calling_Order_By_New" runat="server" Text='<%# Eval("Calling_Order_By_New") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Enable_Masking"><ItemTemplate> <asp:CheckBox ID="Enable_Masking" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Enable_Masking")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Name"><ItemTemplate> <asp:TextBox ID="Old_Field_Name" runat="server" Text='<%# Eval("Old_Field_Name") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Type"><ItemTemplate> <asp:TextBox ID="Old_Field_Type" runat="server" Text='<%# Eval("Old_Field_Type") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Length"><ItemTemplate> <asp:TextBox ID="Old_Field_Length" runat="server" Text='<%# Eval("Old_Field_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Decimal_Length"><ItemTemplate> <asp:TextBox ID="Old_Decimal_Length" runat="server" Text='<%# Eval("Old_Decimal_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddMasterTable" runat="server" Text="Add Field" OnClick="LinkButtonAddMasterTable_Click" /> <asp:TextBox ID="No_Of_Master_Rows" runat="server" /><asp:Button ID="btnInsert" runat="server" Text="Insert Rows" OnClick="btnInsert_Click" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel6" runat="server" HeaderText="Master Sub Table"><ContentTemplate>
<asp:GridView ID="gvSubMaster" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvSubMaster_RowDataBound" OnRowDeleting="gvSubMaster_RowDeleting" OnRowEditing="gvSubMaster_RowEditing"><Columns>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownsubMaster_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownsubMaster_Click" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order_No"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Description"><ItemTemplate> <asp:TextBox ID="Field_Description" runat="server" Text='<%# Eval("Field_Description") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:TextBox ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Type"><ItemTemplate> <asp:DropDownList ID="Field_Type" runat="server" SelectedValue='<%# Eval("Field_Type") %>' AutoPostBack="true" OnSelectedIndexChanged="Field_Type_SelectedIndexChanged"><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>nVarchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem><asp:ListItem>Date</asp:ListItem><asp:ListItem>Bool</asp:ListItem><asp:ListItem>Phone No</asp:ListItem><asp:ListItem>EMail</asp:ListItem><asp:ListItem>Text</asp:ListItem><asp:ListItem>Auto Increment</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Decimal_Length"><ItemTemplate> <asp:TextBox ID="Decimal_Length" runat="server" Text='<%# Eval("Decimal_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Type"><ItemTemplate> <asp:DropDownList ID="Control_Type" runat="server" SelectedValue='<%# Eval("Control_Type") %>' AutoPostBack="true" OnSelectedIndexChanged="Control_Type_SelectedIndexChanged"><asp:ListItem>Text Box</asp:ListItem><asp:ListItem>Label</asp:ListItem><asp:ListItem>List Box</asp:ListItem><asp:ListItem>Combo Box</asp:ListItem><asp:ListItem>Radio Button</asp:ListItem><asp:ListItem>Hyper Link</asp:ListItem><asp:ListItem>Check Box</asp:ListItem><asp:ListItem>Date Time Picker</asp:ListItem><asp:ListItem>Html Editor</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem><asp:ListItem>None</asp:ListItem><asp:ListItem>File Upload</asp:ListItem><asp:ListItem>Time</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Lines"><ItemTemplate> <asp:DropDownList ID="Control_Lines" runat="server" SelectedValue='<%# Eval("Control_Lines") %>'><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Width"><ItemTemplate> <asp:TextBox ID="Control_Width" runat="server" Text='<%# Eval("Control_Width") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Combo_Value"><ItemTemplate> <asp:TextBox ID="Combo_Value" runat="server" Text='<%# Eval("Combo_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="By_Other_DB"><ItemTemplate> <asp:CheckBox ID="By_Other_DB" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("By_Other_DB")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Allow_Null"><ItemTemplate> <asp:CheckBox ID="Allow_Null" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Allow_Null")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Name"><ItemTemplate> <asp:TextBox ID="Old_Field_Name" runat="server" Text='<%# Eval("Old_Field_Name") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Type"><ItemTemplate> <asp:TextBox ID="Old_Field_Type" runat="server" Text='<%# Eval("Old_Field_Type") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Length"><ItemTemplate> <asp:TextBox ID="Old_Field_Length" runat="server" Text='<%# Eval("Old_Field_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Decimal_Length"><ItemTemplate> <asp:TextBox ID="Old_Decimal_Length" runat="server" Text='<%# Eval("Old_Decimal_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddsubMasterTable" runat="server" Text="Add Field" OnClick="LinkButtonAddsubMasterTable_Click" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel7" runat="server" HeaderText="Log Table"><ContentTemplate>
<asp:GridView ID="gvLogTable" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvLogTable_RowDataBound" OnRowDeleting="gvLogTable_RowDeleting" OnRowEditing="gvLogTable_RowEditing"><Columns>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownLog_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownLog_Click" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order_No"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Description"><ItemTemplate> <asp:TextBox ID="Field_Description" runat="server" Text='<%# Eval("Field_Description") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:TextBox ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Type"><ItemTemplate> <asp:DropDownList ID="Field_Type" runat="server" SelectedValue='<%# Eval("Field_Type") %>' AutoPostBack="true" OnSelectedIndexChanged="Field_Type_SelectedIndexChanged"><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>nVarchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem><asp:ListItem>Date</asp:ListItem><asp:ListItem>Bool</asp:ListItem><asp:ListItem>Phone No</asp:ListItem><asp:ListItem>EMail</asp:ListItem><asp:ListItem>Text</asp:ListItem><asp:ListItem>Auto Increment</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Decimal_Length"><ItemTemplate> <asp:TextBox ID="Decimal_Length" runat="server" Text='<%# Eval("Decimal_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Type"><ItemTemplate> <asp:DropDownList ID="Control_Type" runat="server" SelectedValue='<%# Eval("Control_Type") %>' AutoPostBack="true" OnSelectedIndexChanged="Control_Type_SelectedIndexChanged"><asp:ListItem>Text Box</asp:ListItem><asp:ListItem>Label</asp:ListItem><asp:ListItem>List Box</asp:ListItem><asp:ListItem>Combo Box</asp:ListItem><asp:ListItem>Radio Button</asp:ListItem><asp:ListItem>Hyper Link</asp:ListItem><asp:ListItem>Check Box</asp:ListItem><asp:ListItem>Date Time Picker</asp:ListItem><asp:ListItem>Html Editor</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem><asp:ListItem>None</asp:ListItem><asp:ListItem>File Upload</asp:ListItem><asp:ListItem>Time</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Lines"><ItemTemplate> <asp:DropDownList ID="Control_Lines" runat="server" SelectedValue='<%# Eval("Control_Lines") %>'><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Width"><ItemTemplate> <asp:TextBox ID="Control_Width" runat="server" Text='<%# Eval("Control_Width") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Combo_Value"><ItemTemplate> <asp:TextBox ID="Combo_Value" runat="server" Text='<%# Eval("Combo_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="By_Other_DB"><ItemTemplate> <asp:CheckBox ID="By_Other_DB" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("By_Other_DB")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Group_Name"><ItemTemplate> <asp:DropDownList ID="Group_Name" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Call_Status"><ItemTemplate> <asp:DropDownList ID="Call_Status" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Default_Value"><ItemTemplate> <asp:TextBox ID="Default_Value" runat="server" Text='<%# Eval("Default_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Allow_Null"><ItemTemplate> <asp:CheckBox ID="Allow_Null" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Allow_Null")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Agent_Editable"><ItemTemplate> <asp:CheckBox ID="Agent_Editable" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Agent_Editable")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="User_Editable"><ItemTemplate> <asp:CheckBox ID="User_Editable" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("User_Editable")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Show_In_Disposition"><ItemTemplate> <asp:CheckBox ID="Show_In_Disposition" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Show_In_Disposition")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Enable_Masking"><ItemTemplate> <asp:CheckBox ID="Enable_Masking" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Enable_Masking")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Name"><ItemTemplate> <asp:TextBox ID="Old_Field_Name" runat="server" Text='<%# Eval("Old_Field_Name") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Type"><ItemTemplate> <asp:TextBox ID="Old_Field_Type" runat="server" Text='<%# Eval("Old_Field_Type") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Length"><ItemTemplate> <asp:TextBox ID="Old_Field_Length" runat="server" Text='<%# Eval("Old_Field_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Decimal_Length"><ItemTemplate> <asp:TextBox ID="Old_Decimal_Length" runat="server" Text='<%# Eval("Old_Decimal_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddLogTable" runat="server" Text="Add Field" OnClick="LinkButtonAddLogTable_Click" /> <asp:TextBox ID="No_Of_Log_Rows" runat="server" /><asp:Button ID="btnInsertLog" runat="server" Text="Insert Rows" OnClick="btnInsertLog_Click" />
<asp:GridView ID="gvProcessLogSubTable" runat="server" AutoGenerateColumns="false" OnRowDeleting="gvProcessLogSubTable_RowDeleting" OnRowEditing="gvProcessLogSubTable_RowEditing"><Columns>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownLogSubTable_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownLogSubTable_Click" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order_No"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:TextBox ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Type"><ItemTemplate> <asp:DropDownList ID="Field_Type" runat="server" SelectedValue='<%# Eval("Field_Type") %>'><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>nVarchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem><asp:ListItem>Date</asp:ListItem><asp:ListItem>Bool</asp:ListItem><asp:ListItem>Phone No</asp:ListItem><asp:ListItem>EMail</asp:ListItem><asp:ListItem>Text</asp:ListItem><asp:ListItem>Auto Increment</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Decimal_Length"><ItemTemplate> <asp:TextBox ID="Decimal_Length" runat="server" Text='<%# Eval("Decimal_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Type"><ItemTemplate> <asp:DropDownList ID="Control_Type" runat="server" SelectedValue='<%# Eval("Control_Type") %>'><asp:ListItem>Text Box</asp:ListItem><asp:ListItem>Label</asp:ListItem><asp:ListItem>List Box</asp:ListItem><asp:ListItem>Combo Box</asp:ListItem><asp:ListItem>Radio Button</asp:ListItem><asp:ListItem>Hyper Link</asp:ListItem><asp:ListItem>Check Box</asp:ListItem><asp:ListItem>Date Time Picker</asp:ListItem><asp:ListItem>Html Editor</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem><asp:ListItem>None</asp:ListItem><asp:ListItem>File Upload</asp:ListItem><asp:ListItem>Time</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Lines"><ItemTemplate> <asp:DropDownList ID="Control_Lines" runat="server" SelectedValue='<%# Eval("Control_Lines") %>'><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Control_Width"><ItemTemplate> <asp:TextBox ID="Control_Width" runat="server" Text='<%# Eval("Control_Width") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Combo_Value"><ItemTemplate> <asp:TextBox ID="Combo_Value" runat="server" Text='<%# Eval("Combo_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="By_Other_DB"><ItemTemplate> <asp:CheckBox ID="By_Other_DB" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("By_Other_DB")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Default_Value"><ItemTemplate> <asp:TextBox ID="Default_Value" runat="server" Text='<%# Eval("Default_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Name"><ItemTemplate> <asp:TextBox ID="Old_Field_Name" runat="server" Text='<%# Eval("Old_Field_Name") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Type"><ItemTemplate> <asp:TextBox ID="Old_Field_Type" runat="server" Text='<%# Eval("Old_Field_Type") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Field_Length"><ItemTemplate> <asp:TextBox ID="Old_Field_Length" runat="server" Text='<%# Eval("Old_Field_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Old_Decimal_Length"><ItemTemplate> <asp:TextBox ID="Old_Decimal_Length" runat="server" Text='<%# Eval("Old_Decimal_Length") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonProcessLogSubTable" runat="server" Text="Add Sub Field" OnClick="LinkButtonProcessLogSubTable_Click" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel8" runat="server" HeaderText="SMS"><ContentTemplate>
<asp:GridView ID="gvDetails1" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails1_RowDataBound" OnRowDeleting="gvDetails1_RowDeleting" OnRowEditing="gvDetails1_RowEditing"><Columns>
<asp:TemplateField HeaderText="Call_Status"><ItemTemplate> <asp:DropDownList ID="Call_Status" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Template_ID"><ItemTemplate> <asp:DropDownList ID="Template_ID" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Other_No"><ItemTemplate> <asp:TextBox ID="Other_No" runat="server" Text='<%# Eval("Other_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Send_To_Client"><ItemTemplate> <asp:CheckBox ID="Send_To_Client" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Send_To_Client")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Send_To_Branch"><ItemTemplate> <asp:CheckBox ID="Send_To_Branch" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Send_To_Branch")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Default_No_Field"><ItemTemplate> <asp:DropDownList ID="Default_No_Field" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Other_Field"><ItemTemplate> <asp:DropDownList ID="Other_Field" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Other_Field_Value"><ItemTemplate> <asp:TextBox ID="Other_Field_Value" runat="server" Text='<%# Eval("Other_Field_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Can_Admin_Send_SMS"><ItemTemplate> <asp:CheckBox ID="Can_Admin_Send_SMS" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Can_Admin_Send_SMS")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="SendMsg_From"><ItemTemplate> <asp:DropDownList ID="SendMsg_From" runat="server"><asp:ListItem>SMS</asp:ListItem><asp:ListItem>WhatsApp</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add SMS" OnClick="LinkButtonAddLink1_Click" />
Authentication_String <asp:TextBox ID="Authentication_String" runat="server" /><br />Schedule_Authentication_String <asp:TextBox ID="Schedule_Authentication_String" runat="server" /><br />WhatsApp_API <asp:TextBox ID="WhatsApp_API" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel9" runat="server" HeaderText="E-Mail"><ContentTemplate>
<asp:GridView ID="gvEmail" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvEmail_RowDataBound" OnRowDeleting="gvEmail_RowDeleting" OnRowEditing="gvEmail_RowEditing"><Columns>
<asp:TemplateField HeaderText="Call_Status"><ItemTemplate> <asp:DropDownList ID="Call_Status" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Account_Id"><ItemTemplate> <asp:DropDownList ID="Account_Id" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Email_Template_ID"><ItemTemplate> <asp:DropDownList ID="Email_Template_ID" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Other_Email"><ItemTemplate> <asp:TextBox ID="Other_Email" runat="server" Text='<%# Eval("Other_Email") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Send_To_Client"><ItemTemplate> <asp:CheckBox ID="Send_To_Client" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Send_To_Client")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Default_Email_Field"><ItemTemplate> <asp:DropDownList ID="Default_Email_Field" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Send_To_Branch"><ItemTemplate> <asp:CheckBox ID="Send_To_Branch" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Send_To_Branch")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Other_Field"><ItemTemplate> <asp:DropDownList ID="Other_Field" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Other_Field_Value"><ItemTemplate> <asp:TextBox ID="Other_Field_Value" runat="server" Text='<%# Eval("Other_Field_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Can_Admin_Send_Email"><ItemTemplate> <asp:CheckBox ID="Can_Admin_Send_Email" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Can_Admin_Send_Email")) %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddLinkEmail" runat="server" Text="Add E-Mail" OnClick="LinkButtonAddLinkEmail_Click" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel10" runat="server" HeaderText="Save Script"><ContentTemplate>
<asp:TextBox ID="Save_Script" runat="server" TextMode="MultiLine" /> <asp:TextBox ID="Save_URL" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel11" runat="server" HeaderText="Search"><ContentTemplate>
<asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sProcess_Name">Process Name</asp:ListItem><asp:ListItem Value="nPid">Pid</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch" runat="server" />
<asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sProcess_Name">Process Name</asp:ListItem><asp:ListItem Value="nPid">Pid</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch1" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" />
<asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" />
<asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" /><asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" /><asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
<asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand"><Columns><asp:ButtonColumn CommandName="Edit" Text="Edit" /></Columns></asp:DataGrid>
</ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
</asp:Content>
