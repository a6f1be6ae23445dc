<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Deep_Bulk_SMS_Email" Title="Bulk SMS/EMAIL" %>

<asp:Content ID="Content3" ContentPlaceHolderID="ContentPlaceHolder1" runat="Server">
    <asp:UpdatePanel runat="server" ID="UpdatePanel1">
        <ContentTemplate>
            <p style="font-weight:bold;">
                <span>Bulk SMS/ EMAIL Master</span>
            </p> 
            <div class="col-md-12">
                <div class="row">
                    <div class="col-md-2">
                        Process Name<sup style="color:red;">*</sup>
                    </div>
                    <div class="col-md-4">
                        <asp:DropDownList CssClass="form-control" ID="ddlprocess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlprocess_SelectedIndexChanged"></asp:DropDownList>
                    </div>
                    <div class="col-md-2">
                         Campaign<sup style="color:red;">*</sup>
                    </div>
                    <div class="col-md-4">
                        <asp:DropDownList CssClass="form-control" ID="ddlFile" AutoPostBack="True" runat="server"></asp:DropDownList>
                    </div>
                </div>
                <div class="row" style="margin-top:1%">
                    <div class="col-md-2">
                    </div>
                    <div class="col-md-4">
                    </div>
                    <div class="col-md-2">
                        Transaction Type<sup style="color:red;">*</sup>
                    </div>
                    <div class="col-md-4">
                      <asp:DropDownList ID="ddlTransactionType" CssClass="form-control" runat="server">
                        <asp:ListItem Value="0">--Select--</asp:ListItem>
                          <asp:ListItem Value="1">SMS</asp:ListItem>
                          <asp:ListItem Value="2">EMAIL</asp:ListItem>
                          <asp:ListItem Value="3">BOTH</asp:ListItem>
                      </asp:DropDownList>
                    </div>
                </div>
                <div class="row" style="margin-top:1%">
                    <div class="col-md-2">
                        
                    </div>
                    <div class="col-md-4">
                        <asp:Button ID="btnSend" runat="server" Text="SEND" ValidationGroup="send" CssClass="btn btn-primary" OnClick="btnSend_Click" />
                    </div>
                    <div class="col-md-2">
                    
                    </div>
                    <div class="col-md-4">
                     
                    </div>
                </div>

            </div>
             <div id="ShowError" runat="server" visible="false">
                    <asp:Label ID="ErrorMessage" Style="Color: #FF0000;" runat="server" />
                </div>
                 <div id="ShowMessage" runat="server" visible="false">
                    <asp:Label ID="lblMessage" Style="Color: #FF0000;" runat="server" />
                </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
