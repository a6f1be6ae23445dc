<%@ Page Language="C#" Inherits="CampaignMonitoring" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Label1" runat="server" /><asp:Label ID="Label2" runat="server" /><asp:Label ID="Label3" runat="server" />
    <asp:ListBox ID="Process_Name" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
    <asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" />
    <asp:TextBox ID="From_Date" runat="server" /><cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="From_Date" />
    <asp:DropDownList ID="Fromhh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="FromMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="To_Date" runat="server" /><cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="To_Date" />
    <asp:DropDownList ID="ToHH" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ToMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:CheckBoxList ID="Report_Type" runat="server">
      <asp:ListItem>Agent Status (Campaign Wise)</asp:ListItem><asp:ListItem>Agent Status (Process Wise)</asp:ListItem>
      <asp:ListItem>Agent Status</asp:ListItem><asp:ListItem>Email Status</asp:ListItem>
      <asp:ListItem>Disposition Details</asp:ListItem><asp:ListItem>Campaign Status</asp:ListItem>
      <asp:ListItem>List Status</asp:ListItem><asp:ListItem>CRM Status</asp:ListItem>
      <asp:ListItem>CRM Status (Pie Chart)</asp:ListItem><asp:ListItem>PBX Status</asp:ListItem>
      <asp:ListItem>PBX Status (Pie Chart)</asp:ListItem><asp:ListItem>IVR Status</asp:ListItem>
      <asp:ListItem>ACD Status</asp:ListItem><asp:ListItem>Queue Status</asp:ListItem>
      <asp:ListItem>Conference Status</asp:ListItem><asp:ListItem>Supervisor Monitoring</asp:ListItem>
      <asp:ListItem>Campaign Dashboard</asp:ListItem>
    </asp:CheckBoxList>
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    <asp:Label ID="lblCurrentPosition" runat="server" /><asp:Label ID="lblRowId" runat="server" /><asp:Label ID="lblMode" runat="server" />
    <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>
