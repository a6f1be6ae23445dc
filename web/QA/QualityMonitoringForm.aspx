<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="QA_QualityMonitoringForm" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Visible="false" /><asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" /><asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="false" />
  <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" CausesValidation="false" /><asp:Label ID="lblsavebtn" runat="server" Text="Save" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
  <asp:DropDownList ID="ddSearch" runat="server">
    <asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sAgent_Name">Agent Name</asp:ListItem><asp:ListItem Value="sAuditor_Name">Auditor Name</asp:ListItem><asp:ListItem Value="sDisposition">Disposition</asp:ListItem>
  </asp:DropDownList>
  <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
  <asp:TextBox ID="txtSearch" runat="server" />
  <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
  <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged">
    <asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sAgent_Name">Agent Name</asp:ListItem><asp:ListItem Value="sAuditor_Name">Auditor Name</asp:ListItem><asp:ListItem Value="sDisposition">Disposition</asp:ListItem>
  </asp:DropDownList>
  <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
  <asp:TextBox ID="txtSearch1" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
  <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Details"><ContentTemplate>
      <asp:TextBox ID="txtUserId" runat="server" Visible="false" /><asp:TextBox ID="txtis" runat="server" Visible="false" />
      <asp:DropDownList ID="process_name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="process_name_SelectedIndexChanged" />
      <asp:TextBox ID="txtagentname" runat="server" /><asp:TextBox ID="txtauditorname" runat="server" /><asp:TextBox ID="txtcustomername" runat="server" />
      <asp:TextBox ID="txtdateofcall" runat="server" /><asp:HiddenField ID="hdndateofcall" runat="server" /><asp:TextBox ID="txtdateofaudit" runat="server" />
      <div id="dvPhone" runat="server"><asp:TextBox ID="txtmobilenumber" runat="server" /></div>
      <asp:TextBox ID="txtEmpid" runat="server" /><asp:TextBox ID="txtTLname" runat="server" /><span id="lblAgentAge" runat="server"></span>
      <asp:TextBox ID="txtNoOfCall" runat="server" /><asp:TextBox ID="txtCallDur" runat="server" /><asp:TextBox ID="txtAvailRecordings" runat="server" />
      <asp:TextBox ID="txtManagerName" runat="server" /><asp:TextBox ID="txtLeadID" runat="server" /><asp:TextBox ID="txtLeadstts" runat="server" />
      <asp:TextBox ID="txtAudit" runat="server" /><asp:TextBox ID="txtweek" runat="server" /><asp:TextBox ID="txtLeadSource" runat="server" />
      <asp:TextBox ID="txtEvolutionMode" runat="server" /><asp:TextBox ID="txtAcpt" runat="server" /><asp:TextBox ID="txtCallClass" runat="server" /><asp:TextBox ID="txtVerifierCode" runat="server" />
      <asp:DropDownList ID="ddlFTR" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="ddlDis" runat="server" />
      <div id="dvWrongDisp" runat="server"><asp:DropDownList ID="ddlWrongDisp" runat="server"><asp:ListItem>No</asp:ListItem><asp:ListItem>Yes</asp:ListItem></asp:DropDownList></div>
      <span id="showtldash" runat="server"><asp:CheckBox ID="chkShowinTL" runat="server" /></span>
      <span id="uploadrec" runat="server"><asp:FileUpload ID="flpRecordingUpload" runat="server" /></span>
      <asp:TextBox ID="txtrecording" runat="server" /><asp:Label ID="WaveFileAddress" runat="server" />
      <asp:LinkButton ID="lnkplay" runat="server" Text="Play" OnClick="lnkplay_Click" />
      <asp:TextBox ID="txtfilePath" runat="server" /><asp:TextBox ID="txtfileUID" runat="server" />
      <asp:Button ID="btnSearchrec" runat="server" Text="Search Recording" OnClick="btnSearchrec_Click" /><asp:Label ID="lblrecMsg" runat="server" />
      <asp:GridView ID="GridView3" runat="server" /><asp:Label ID="APIRESP" runat="server" /><asp:Label ID="lblMessage" runat="server" />
      <div id="AllGridData" runat="server"></div>
      <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound">
        <Columns><asp:TemplateField><ItemTemplate>
          <asp:Label ID="parameter_name" runat="server" Text='<%# Eval("parameter_name") %>' />
          <asp:Label ID="backcolor" runat="server" Text='<%# Eval("BackGround_Color") %>' Visible="false" />
          <asp:Label ID="fontcolor" runat="server" Text='<%# Eval("Font_Color") %>' Visible="false" />
          <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView2_RowDataBound">
            <Columns>
              <asp:TemplateField><ItemTemplate><asp:Label ID="status" runat="server" Text='<%# Eval("Status") %>' /></ItemTemplate></asp:TemplateField>
              <asp:TemplateField><ItemTemplate><asp:Label ID="Question" runat="server" Text='<%# Eval("Question") %>' /></ItemTemplate></asp:TemplateField>
              <asp:TemplateField><ItemTemplate><asp:TextBox ID="Weightage" runat="server" Text='<%# Eval("weightage") %>' /></ItemTemplate><FooterTemplate><asp:Label ID="p1_lbltotalweightage" runat="server" /></FooterTemplate></asp:TemplateField>
              <asp:TemplateField><ItemTemplate><asp:TextBox ID="Applicable_Weightage" runat="server" Text='<%# Eval("Applicable_Weightage") %>' /></ItemTemplate><FooterTemplate><asp:Label ID="p2_lblapplicableweightage" runat="server" /></FooterTemplate></asp:TemplateField>
              <asp:TemplateField><ItemTemplate><asp:TextBox ID="Agents_Grade" runat="server" Text='<%# Eval("Agents_Grade") %>' /></ItemTemplate><FooterTemplate><asp:Label ID="p3_agentgrade" runat="server" /></FooterTemplate></asp:TemplateField>
              <asp:TemplateField><ItemTemplate><asp:DropDownList ID="Rating" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem><asp:ListItem>NA</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
              <asp:TemplateField><ItemTemplate><asp:TextBox ID="QA_comment" runat="server" Text='<%# Eval("QA_comment") %>' /></ItemTemplate></asp:TemplateField>
            </Columns>
          </asp:GridView>
        </ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView>
      <asp:Label ID="lblexternalperformance" runat="server" /><asp:HiddenField ID="HiddenField_externalperformance" runat="server" />
      <asp:Label ID="lblinternalperformance" runat="server" /><asp:HiddenField ID="HiddenField_internalperformance" runat="server" />
      <asp:Label ID="lblfatalerrorcall" runat="server" /><asp:HiddenField ID="HiddenField_fataerrorcall" runat="server" />
      <asp:TextBox ID="txtcallsummary" runat="server" TextMode="MultiLine" /><asp:TextBox ID="txtareaofstrength" runat="server" TextMode="MultiLine" /><asp:TextBox ID="txtareaofdevelopment" runat="server" TextMode="MultiLine" />
      <asp:TextBox ID="txtRemarkTL" runat="server" TextMode="MultiLine" /><asp:GridView ID="grdTLViwsDetails" runat="server" />
      <span id="exporttopdf" runat="server"></span>
      <asp:Button ID="btnPopup" runat="server" Text="Popup" OnClick="ShowPopup" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand" />
      <asp:GridView ID="grdLogDetails" runat="server" OnRowCommand="grdLogDetails_RowCommand">
        <Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkViewLogs" runat="server" CommandName="ViewLogs" CommandArgument='<%# Eval("Q_id") %>' Text="Logs" /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView>
      <asp:GridView ID="grdLogDetailsData" runat="server" OnRowDataBound="grdLogDetailsData_RowDataBound" />
      <asp:GridView ID="grdLogDetailsData2" runat="server" /><asp:GridView ID="grdLogDetailsData3" runat="server" /><asp:GridView ID="grdLogDetailsData4" runat="server" />
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
</asp:Content>
