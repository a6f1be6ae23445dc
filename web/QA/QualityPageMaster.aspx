<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="QA_QualityPageMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
    <asp:DropDownList ID="ddSearch" runat="server">
      <asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sProcess_Name">Process Name</asp:ListItem><asp:ListItem Value="sQAProcess_ID">QA Process Id</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="Search_Opr1" runat="server">
      <asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem>
    </asp:DropDownList>
    <asp:TextBox ID="txtSearch" runat="server" />
    <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
    <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged">
      <asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sProcess_Name">Process Name</asp:ListItem><asp:ListItem Value="sQAProcess_ID">QA Process Id</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="Search_Opr2" runat="server">
      <asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem>
    </asp:DropDownList>
    <asp:TextBox ID="txtSearch1" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
    <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
    <asp:DropDownList ID="searchProcess_name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="searchProcess_name_SelectedIndexChanged" />
    <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
      <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Details"><ContentTemplate>
        <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
        <asp:TextBox ID="txtUserId" runat="server" Visible="false" />
        <asp:Label ID="hdnpid" runat="server" Visible="false" />
        <asp:Label ID="CopyProcess" runat="server" Visible="false" />
        <asp:CheckBox ID="chkisparameterwisefatal" runat="server" />
        <asp:ListBox ID="ddlDisposition" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="ddlDisposition_SelectedIndexChanged" />
        <asp:ListBox ID="ddlsubDisposition" runat="server" SelectionMode="Multiple" />
        <asp:DropDownList ID="ddlleaddispo" runat="server" />
        <asp:DropDownList ID="ddlrectype" runat="server" />
        <asp:TextBox ID="txtQAID" runat="server" />
        <asp:TextBox ID="txtdate" runat="server" />
        <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtdate" Format="dd/MM/yyyy" />
        <asp:Button ID="btnCopy" runat="server" Text="Copy" OnClick="btnCopy_Click" />
        <asp:Button ID="btnInsertRow" runat="server" Text="Add Question" OnClick="btnInsertRow_Click" />
        <asp:GridView ID="GvAuditForm" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvAuditForm_RowDataBound" OnRowCommand="GvAuditForm_RowCommand">
          <Columns>
            <asp:TemplateField HeaderText="Parameter"><ItemTemplate>
              <asp:DropDownList ID="parameter_Name" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Status"><ItemTemplate>
              <asp:DropDownList ID="status" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Fatal</asp:ListItem><asp:ListItem>Non Fatal</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Question"><ItemTemplate>
              <asp:TextBox ID="Question" runat="server" Text='<%# Eval("Question") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Weightage"><ItemTemplate>
              <asp:TextBox ID="Weightage" runat="server" Text='<%# Eval("Weightage") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate>
              <asp:LinkButton ID="lnkDelete" runat="server" CommandName="DeleteRow" Text="Delete" /></ItemTemplate></asp:TemplateField>
          </Columns>
        </asp:GridView>
        <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
        <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
        <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
        <asp:Label ID="lblAddRight" runat="server" Visible="false" />
        <asp:Label ID="lblEditRight" runat="server" Visible="false" />
        <asp:Label ID="lblDelRight" runat="server" Visible="false" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="tblogic" runat="server" HeaderText="Logic"><ContentTemplate>
        <asp:DropDownList ID="ddlqadisposition" runat="server">
          <asp:ListItem Value="0">--Select--</asp:ListItem><asp:ListItem>Quality Rework</asp:ListItem><asp:ListItem>Quality Hold</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtmaxattmp" runat="server" />
        <asp:GridView ID="Gridview1" runat="server" AutoGenerateColumns="false" OnRowCreated="Gridview1_RowCreated" OnRowDataBound="Gridview1_RowDataBound">
          <Columns>
            <asp:TemplateField><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Max Count"><ItemTemplate><asp:TextBox ID="TextBox1" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Disposition"><ItemTemplate><asp:DropDownList ID="ddldispo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddldispo_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Sub Disposition"><ItemTemplate><asp:DropDownList ID="ddlsub" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="TL Disposition"><ItemTemplate>
              <asp:DropDownList ID="DropDownList2" runat="server">
                <asp:ListItem Value="0">--Select--</asp:ListItem><asp:ListItem>TL Approve</asp:ListItem><asp:ListItem>TL Hold</asp:ListItem><asp:ListItem>TL Call</asp:ListItem><asp:ListItem>TL Rework Done</asp:ListItem><asp:ListItem>TL Reject</asp:ListItem>
              </asp:DropDownList></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" Text="Remove" OnClick="LinkButton1_Click" /></ItemTemplate></asp:TemplateField>
          </Columns>
        </asp:GridView>
        <asp:Button ID="ButtonAdd" runat="server" Text="Add New Row" OnClick="ButtonAdd_Click" />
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
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>
