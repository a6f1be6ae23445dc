<%@ Page Language="C#" Inherits="TMS_ViewTicket" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit.HTMLEditor" TagPrefix="cc2" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Image ID="Company_Logo" runat="server" /> <asp:Label ID="lblSoftwareVersion" runat="server" /> <asp:HyperLink ID="HyperLink4" runat="server" />
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<div id="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /></div>
Ticket_Id <asp:Label ID="Ticket_Id" runat="server" /><br />
Ticket_From <asp:Label ID="Ticket_From" runat="server" /><br />
Assigned_To <asp:Label ID="Assigned_To" runat="server" /><br />
Ticket_Status <asp:Label ID="Ticket_Status" runat="server" /><br />
Ticket_Priority <asp:Label ID="Ticket_Priority" runat="server" /><br />
Ticket_Queue <asp:Label ID="Ticket_Queue" runat="server" /><br />
Locked_By <asp:Label ID="Locked_By" runat="server" /><br />
Start_By <asp:Label ID="Start_By" runat="server" /><br />
Updated_By <asp:Label ID="Updated_By" runat="server" /><br />
Assigned_By <asp:Label ID="Assigned_By" runat="server" /><br />
Locked_On <asp:Label ID="Locked_On" runat="server" /><br />
Start_Date <asp:Label ID="Start_Date" runat="server" /><br />
Updated_On <asp:Label ID="Updated_On" runat="server" /><br />
Assigned_On <asp:Label ID="Assigned_On" runat="server" /><br />
Phone_No0 <asp:Label ID="Phone_No0" runat="server" /><br />
Customer_Id <asp:Label ID="Customer_Id" runat="server" /><br />
Phone_No <asp:Label ID="Phone_No" runat="server" /><br />
Ticket_Subject <asp:Label ID="Ticket_Subject" runat="server" /><br />
Queue_Id <asp:Label ID="Queue_Id" runat="server" /><br />
Status_Id <asp:Label ID="Status_Id" runat="server" /><br />
Priority_Id <asp:Label ID="Priority_Id" runat="server" /><br />
From_EmailId <asp:Label ID="From_EmailId" runat="server" /><br />
Process_Id <asp:Label ID="Process_Id" runat="server" /><br />
<asp:Literal ID="Ticket_Body_Text" runat="server" /><br />
<asp:CheckBox ID="isAssigned" runat="server" Enabled="false" Text="Assigned" /> <asp:CheckBox ID="isLocked" runat="server" Enabled="false" Text="Locked" />
<asp:ImageButton ID="imgBtnLockUnlock" runat="server" AlternateText="Lock/Unlock" OnClick="imgBtnLockUnlock_Click" /><br />
Ticket_Category <asp:DropDownList ID="Ticket_Category" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Ticket_Category_SelectedIndexChanged"></asp:DropDownList><br />
Ticket_SUB_Category <asp:DropDownList ID="Ticket_SUB_Category" runat="server"></asp:DropDownList><br />
<asp:Button ID="btnUpdateCategory" runat="server" Text="Update Category" OnClick="btnUpdateCategory_Click" /><br />
<asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<asp:Label ID="lblAction" runat="server" Text="Action" /> <asp:DropDownList ID="Ticket_Action" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Ticket_Action_SelectedIndexChanged" />
<asp:Label ID="Action_Name" runat="server" /><br />
<asp:MultiView ID="MultiView1" runat="server">
<asp:View ID="View1" runat="server">
New_Queue_Id <asp:DropDownList ID="New_Queue_Id" runat="server"></asp:DropDownList><br />
QNew_Status_Id <asp:DropDownList ID="QNew_Status_Id" runat="server"></asp:DropDownList><br />
QNew_Priority_Id <asp:DropDownList ID="QNew_Priority_Id" runat="server"></asp:DropDownList><br />
QSubject <asp:TextBox ID="QSubject" runat="server" /><br />
QText <asp:TextBox ID="QText" runat="server" TextMode="MultiLine" /><br />
<asp:Button ID="Button1_Submit" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View2" runat="server">
PNew_Priority_Id <asp:DropDownList ID="PNew_Priority_Id" runat="server"></asp:DropDownList><br />
PNew_Status_Id <asp:DropDownList ID="PNew_Status_Id" runat="server"></asp:DropDownList><br />
PSubject <asp:TextBox ID="PSubject" runat="server" /><br />
PText <asp:TextBox ID="PText" runat="server" TextMode="MultiLine" /><br />
<asp:Button ID="Button2" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View3" runat="server">
SNew_Status_Id <asp:DropDownList ID="SNew_Status_Id" runat="server"></asp:DropDownList><br />
SNew_Priority_Id <asp:DropDownList ID="SNew_Priority_Id" runat="server"></asp:DropDownList><br />
FollowUpDate <asp:TextBox ID="FollowUpDate" runat="server" /><br />
<cc1:CalendarExtender ID="FollowUpDate_CalendarExtender" runat="server" TargetControlID="FollowUpDate" />
SSubject <asp:TextBox ID="SSubject" runat="server" /><br />
SText <asp:TextBox ID="SText" runat="server" TextMode="MultiLine" /><br />
<asp:Button ID="Button3" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View4" runat="server">
ATAgent_Name <asp:DropDownList ID="ATAgent_Name" runat="server"></asp:DropDownList><br />
ATSubject <asp:TextBox ID="ATSubject" runat="server" /><br />
ATText <asp:TextBox ID="ATText" runat="server" TextMode="MultiLine" /><br />
<asp:Button ID="Button4" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View5" runat="server">
Email_From <asp:DropDownList ID="Email_From" runat="server"></asp:DropDownList><br />
Email_To <asp:DropDownList ID="Email_To" runat="server"></asp:DropDownList><br />
Email_Cc <asp:TextBox ID="Email_Cc" runat="server" /><br />
Email_Bcc <asp:TextBox ID="Email_Bcc" runat="server" /><br />
EmailTemplate_Id <asp:DropDownList ID="EmailTemplate_Id" runat="server"></asp:DropDownList><br />
EmailSubject <asp:TextBox ID="EmailSubject" runat="server" /><br />
<cc2:Editor ID="Editor1" runat="server" />
<asp:GridView ID="gvEmailAttachment" runat="server" OnRowDeleting="gvEmailAttachment_RowDeleting"><Columns><asp:CommandField ShowDeleteButton="true" /></Columns></asp:GridView>
Attachement_Desc <asp:TextBox ID="Attachement_Desc" runat="server" /><br />
<asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btnUploadAttachment" runat="server" Text="Upload" OnClick="btnUploadAttachment_Click" /><br />
EmailNew_Status_Id <asp:DropDownList ID="EmailNew_Status_Id" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EmailNew_Status_Id_SelectedIndexChanged"></asp:DropDownList><br />
EmailNew_Priority_Id <asp:DropDownList ID="EmailNew_Priority_Id" runat="server"></asp:DropDownList><br />
<asp:Button ID="Button9" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View6" runat="server">
SMSPhone_No <asp:DropDownList ID="SMSPhone_No" runat="server"></asp:DropDownList><br />
SMSTemplate_Id <asp:DropDownList ID="SMSTemplate_Id" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SMSTemplate_Id_SelectedIndexChanged"></asp:DropDownList><br />
SMSSubject <asp:TextBox ID="SMSSubject" runat="server" /><br />
SMSText <asp:TextBox ID="SMSText" runat="server" TextMode="MultiLine" /><br />
SMSNew_Status_Id <asp:DropDownList ID="SMSNew_Status_Id" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SMSNew_Status_Id_SelectedIndexChanged"></asp:DropDownList><br />
SMSNew_Priority_Id <asp:DropDownList ID="SMSNew_Priority_Id" runat="server"></asp:DropDownList><br />
<asp:Button ID="Button8" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View7" runat="server">
Phone_Call_Type <asp:DropDownList ID="Phone_Call_Type" runat="server"><asp:ListItem>Outgoing</asp:ListItem><asp:ListItem>Incoming</asp:ListItem></asp:DropDownList><br />
DialPhone_No <asp:DropDownList ID="DialPhone_No" runat="server"></asp:DropDownList><br />
<asp:Button ID="BtnDial" runat="server" Text="Dial" OnClick="BtnDial_Click" /><br />
DialSubject <asp:TextBox ID="DialSubject" runat="server" /><br />
DialText <asp:TextBox ID="DialText" runat="server" TextMode="MultiLine" /><br />
DialNew_Status_Id <asp:DropDownList ID="DialNew_Status_Id" runat="server"></asp:DropDownList><br />
DialNew_Priority_Id <asp:DropDownList ID="DialNew_Priority_Id" runat="server"></asp:DropDownList><br />
<asp:Button ID="Button7" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View8" runat="server">
InternalNote_To <asp:DropDownList ID="InternalNote_To" runat="server"></asp:DropDownList><br />
INSubject <asp:TextBox ID="INSubject" runat="server" /><br />
INText <asp:TextBox ID="INText" runat="server" TextMode="MultiLine" /><br />
<asp:Button ID="Button6" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View9" runat="server">
CStatus_Id <asp:DropDownList ID="CStatus_Id" runat="server"></asp:DropDownList><br />
CSubject <asp:TextBox ID="CSubject" runat="server" /><br />
CText <asp:TextBox ID="CText" runat="server" TextMode="MultiLine" /><br />
<asp:Button ID="Button5" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
<asp:View ID="View10" runat="server">
<asp:GridView ID="gvTicketHistory" runat="server" />
</asp:View>
<asp:View ID="View11" runat="server">
<asp:Panel ID="Panel2" runat="server">
<asp:DataList ID="TicketDetails" runat="server" OnItemDataBound="TicketDetails_ItemDataBound" OnItemCreated="TicketDetails_ItemCreated"><ItemTemplate>
<asp:Label ID="Conversation_Id" runat="server" Text='<%# Eval("Conversation_Id") %>' /> <asp:Label ID="SubjectLabel" runat="server" Text='<%# Eval("Subject") %>' /> <asp:Label ID="ConversationLabel" runat="server" Text='<%# Eval("Conversation") %>' />
<asp:GridView ID="gvAttachement" runat="server" />
</ItemTemplate></asp:DataList>
</asp:Panel>
</asp:View>
<asp:View ID="View12" runat="server">
Reopen_Agent_Name <asp:DropDownList ID="Reopen_Agent_Name" runat="server"></asp:DropDownList><br />
Reopen_Ticket_Priority <asp:DropDownList ID="Reopen_Ticket_Priority" runat="server"></asp:DropDownList><br />
Reopen_Remarks <asp:TextBox ID="Reopen_Remarks" runat="server" TextMode="MultiLine" /><br />
<asp:Button ID="Button11" runat="server" Text="Submit" OnClick="ButtonSubmit_Click" />
</asp:View>
</asp:MultiView>
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
