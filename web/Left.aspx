<%@ Page Language="C#" Inherits="Left" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<cc1:AccordionPane ID="AccordionPane5" runat="server"><Header>Favourites</Header><Content>
<asp:DataList ID="dlFavorite" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList>
</Content></cc1:AccordionPane>
<cc1:AccordionPane ID="AccordionPane1" runat="server"><Header>Masters</Header><Content>
<table id="table1" runat="server"><tr><td><asp:DataList ID="dlMaster" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table2" runat="server"><tr><td><asp:DataList ID="dlMaster1" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table3" runat="server"><tr><td><asp:DataList ID="dlMaster2" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table4" runat="server"><tr><td><asp:DataList ID="dlMaster3" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table5" runat="server"><tr><td><asp:DataList ID="dlMaster4" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table6" runat="server"><tr><td><asp:DataList ID="dlMaster5" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table7" runat="server"><tr><td><asp:DataList ID="dlMaster6" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<asp:DataList ID="dlMaster7" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList>
</Content></cc1:AccordionPane>
<cc1:AccordionPane ID="AccordionPane2" runat="server"><Header>Transactions</Header><Content>
<asp:DataList ID="dlTranscation" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList>
</Content></cc1:AccordionPane>
<cc1:AccordionPane ID="AccordionPane8" runat="server"><Header>Attendance</Header><Content>
<asp:DataList ID="dlAttendance" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList>
</Content></cc1:AccordionPane>
<cc1:AccordionPane ID="AccordionPane3" runat="server"><Header>Reports</Header><Content>
<table id="table8" runat="server"><tr><td><asp:DataList ID="DataList1" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table9" runat="server"><tr><td><asp:DataList ID="DataList2" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table10" runat="server"><tr><td><asp:DataList ID="DataList3" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<table id="table11" runat="server"><tr><td><asp:DataList ID="DataList4" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList></td></tr></table>
<asp:DataList ID="DataList5" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList>
</Content></cc1:AccordionPane>
<cc1:AccordionPane ID="AccordionPane6" runat="server"><Header>TMS</Header><Content>
<asp:DataList ID="dlTMS" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList>
</Content></cc1:AccordionPane>
<cc1:AccordionPane ID="AccordionPane7" runat="server"><Header>Case Assignment</Header><Content>
<asp:DataList ID="dlCaseAssignment" runat="server"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Form_Url") %>' Text='<%# Eval("Menu_Name") %>' Target="main" /></ItemTemplate></asp:DataList>
</Content></cc1:AccordionPane>
<cc1:AccordionPane ID="AccordionPane4" runat="server"><Header>Maintenance</Header><Content>
<asp:HyperLink ID="lnkReindex" runat="server" Text="Reindex" Target="main" />
<asp:HyperLink ID="lnkUpdate" runat="server" Text="Update" NavigateUrl="~/Updates.aspx" Target="main" />
<asp:HyperLink ID="lnkShutDown" runat="server" Text="Shut Down" NavigateUrl="~/cp/ShutDown.aspx" Target="main" />
<asp:HyperLink ID="lnkBackup" runat="server" Text="Backup" Target="main" />
<asp:HyperLink ID="lnkRegistration" runat="server" Text="Registration" Target="main" />
<asp:HyperLink ID="lnkArchiveData" runat="server" Text="Archive Data" Target="main" />
<asp:HyperLink ID="lnkRestoreData" runat="server" Text="Restore Data" NavigateUrl="~/RestoreArchive.aspx" Target="main" />
<asp:HyperLink ID="lnkDeleteTempObjects" runat="server" Text="Delete Temp Objects" NavigateUrl="~/DeleteTempObjects.aspx" Target="main" />
<asp:HyperLink ID="lnkGenerateProcessSQL" runat="server" Text="Generate Process SQL" NavigateUrl="~/GenerateProcessSQL.aspx" Target="main" />
<asp:HyperLink ID="lnkGenerateProcessReportSQL" runat="server" Text="Generate Report SQL" NavigateUrl="~/GenerateReportSQL.aspx" Target="main" />
<asp:HyperLink ID="lnkPRIStatus" runat="server" Text="PRI Status" Target="main" />
</Content></cc1:AccordionPane>
</form>
</body>
</html>
