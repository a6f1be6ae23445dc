<%@ Page Language="C#" Inherits="ProcessInputEntry" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Panel ID="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></asp:Panel>
  <asp:Panel ID="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /></asp:Panel>
  <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate>
    <asp:DropDownList ID="Input_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Input_Name_SelectedIndexChanged" />
    <asp:Label ID="lblProcessName" runat="server" />
    <asp:Label ID="lblCampaign" runat="server" Text="Campaign" /><asp:DropDownList ID="ddlCampaign" runat="server" />
    <asp:Label ID="lblCampaignName" runat="server" />
    <asp:Label ID="lblBranch" runat="server" Text="Branch" /><asp:DropDownList ID="SANBranch_Master" runat="server" />
    <asp:LinkButton ID="lnkShowCenterDetails" runat="server" OnClick="lnkShowCenterDetails_Click" />
    <asp:TextBox ID="Master_Id" runat="server" />
    <asp:TextBox ID="Phone_No" runat="server" />
    <asp:Button ID="Dial1" runat="server" Text="Dial" OnClick="Dial1_Click" />
    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
    <asp:Label ID="lblCallLogName" runat="server" />
    <asp:GridView ID="gvLogTable" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
    <asp:Label ID="lblDisposition" runat="server" Text="Disposition" />
    <asp:DropDownList ID="ddlCallStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCallStatus_SelectedIndexChanged" />
    <asp:Label ID="lblCallBack" runat="server" Text="Call Back" /><asp:TextBox ID="txtCallBackDate" runat="server" />
    <asp:DropDownList ID="callbacktimeHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="callbacktimeMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:Label ID="lblCallBackNo" runat="server" Text="Call Back No" /><asp:TextBox ID="Call_Again_PhoneNo" runat="server" />
    <asp:LinkButton ID="lnkAttachements" runat="server" OnClick="lnkAttachements_Click" />
    <asp:ImageButton ID="btnAdd" runat="server" OnClick="btnAdd_Click" />
    <asp:ImageButton ID="imgBtnAddLog" runat="server" OnClick="imgBtnAddLog_Click" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
    <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" />
    <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" />
    <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" />
    <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" />
    <asp:ImageButton ID="ImgBtnSMS" runat="server" OnClick="ImgBtnSMS_Click" />
    <asp:ImageButton ID="ImgBtnEMail" runat="server" OnClick="ImgBtnEMail_Click" />
    <asp:ImageButton ID="ImgBtnSearch" runat="server" OnClick="ImgBtnSearch_Click" />
    <asp:Button ID="btnScript" runat="server" Text="Script" OnClick="btnScript_Click" />
    <asp:LinkButton ID="lnkBtnViewDetails" runat="server" OnClick="lnkBtnViewDetails_Click" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:Panel ID="pnlSearch" runat="server">
    <asp:UpdatePanel ID="Search" runat="server" UpdateMode="Conditional"><ContentTemplate>
      <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
      <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
      <asp:GridView ID="gvSearchResult" runat="server" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging">
        <Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" OnClick="lnkSelect_Click" CommandArgument='<%# Eval("Master_Id") %>' Text="Select" /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView>
      <asp:Button ID="Open" runat="server" Text="Open" OnClick="Open_Click" />
    </ContentTemplate></asp:UpdatePanel>
  </asp:Panel>
  <asp:Button ID="btnPopup" runat="server" style="display:none" />
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPopup" PopupControlID="pnlSearch" />
  <asp:Label ID="lblProcessId" runat="server" Visible="false" />
  <asp:Label ID="lblCampaignId" runat="server" Visible="false" />
  <asp:Label ID="lblOldCampaignId" runat="server" Visible="false" />
  <asp:Label ID="lblLogId" runat="server" Visible="false" />
  <asp:Label ID="lblUniqueId" runat="server" Visible="false" />
  <asp:Label ID="lblPickTime" runat="server" Visible="false" />
  <asp:Label ID="lblstartTime" runat="server" Visible="false" />
  <asp:Label ID="lblUserName" runat="server" Visible="false" />
  <asp:Label ID="Mode" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
