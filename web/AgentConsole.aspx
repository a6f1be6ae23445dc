<%@ Page Language="C#" Inherits="AgentConsole" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head" runat="server"><title>Agent Console</title></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="AgentName" runat="server" />
<asp:HiddenField ID="PID" runat="server" />
<asp:HiddenField ID="CID" runat="server" />
<asp:HiddenField ID="EnbleSoftPhone" runat="server" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
<cc1:TabPanel ID="TabPanel7" runat="server" HeaderText="TabPanel7"><ContentTemplate>
<iframe id="callWaiting" runat="server"></iframe>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="TabPanel1"><ContentTemplate>
<asp:UpdatePanel ID="UpdatePanelDisp" runat="server"><ContentTemplate>
<asp:GridView ID="gvDispositionCampaign" runat="server" />
<asp:Button ID="btnRefreshDisp" runat="server" OnClick="btnRefresh_Click" />
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="TabPanel2"><ContentTemplate>
<asp:UpdatePanel ID="UpdatePanelToday" runat="server"><ContentTemplate>
<asp:GridView ID="gvDispositionToday" runat="server" />
<asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" />
<asp:GridView ID="gvAgentStatus" runat="server" />
<div id="dispGraph" runat="server"></div>
<div id="AgentGraph" runat="server"></div>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="TabPanel3"><ContentTemplate>
<asp:UpdatePanel ID="UpdatePanelMiss" runat="server"><ContentTemplate>
<asp:GridView ID="gvMissedCall" runat="server" />
<asp:Button ID="btnRefreshMiss" runat="server" OnClick="btnRefresh_Click" />
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="TabPanel4"><ContentTemplate>
<asp:UpdatePanel ID="UpdatePanelCallBack" runat="server"><ContentTemplate>
<asp:TextBox ID="Callback_Date" runat="server" />
<cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="Callback_Date" />
<asp:DropDownList ID="Callback_DateHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Callback_DateMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="Callback_DateFrom" runat="server" />
<cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="Callback_DateFrom" />
<asp:DropDownList ID="Callback_DateFromHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Callback_DateFromMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
<asp:Button ID="btnSubmit" runat="server" OnClick="btnSubmit_Click" />
<asp:GridView ID="gvCallBack" runat="server" AutoGenerateColumns="false" OnRowDeleting="gvCallBack_RowDeleting"><Columns>
<asp:TemplateField><ItemTemplate><asp:Button ID="DialPhone_No" runat="server" Text="Dial" CommandArgument='<%# Eval("SrNo") %>' OnClick="DialPhone_No_Click" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="Master_Id" HeaderText="Master Id" /><asp:BoundField DataField="PhoneNo" HeaderText="Phone No" /><asp:BoundField DataField="AgentName" HeaderText="Agent Name" />
<asp:BoundField DataField="CampaignName" HeaderText="Campaign Name" /><asp:BoundField DataField="CallBackPhoneNo" HeaderText="Callback Phone No" /><asp:BoundField DataField="ScheduledCallBackTime" HeaderText="Scheduled Callback Time" />
</Columns></asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel6" runat="server" HeaderText="TabPanel6"><ContentTemplate>
<asp:Literal ID="LiteralScript" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="TabPanel5"><ContentTemplate>
<iframe id="Iframe1" runat="server"></iframe>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel8" runat="server" HeaderText="TabPanel8"><ContentTemplate>
<iframe id="iframeTMS" runat="server"></iframe>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel9" runat="server" HeaderText="TabPanel9"><ContentTemplate>
<iframe id="iframe2" runat="server"></iframe>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel10" runat="server" HeaderText="TabPanel10"><ContentTemplate>
<asp:UpdatePanel ID="updpnlBriefing" runat="server"><ContentTemplate>
<div id="SpanAgentBriefing" runat="server"></div>
<asp:RequiredFieldValidator ID="RequiredFieldValidatorBr" runat="server" ControlToValidate="txtBFrom" EnableClientScript="false" ValidationGroup="br" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtenderBr" runat="server" TargetControlID="RequiredFieldValidatorBr" />
<asp:TextBox ID="txtBFrom" runat="server" />
<asp:TextBox ID="txtBTo" runat="server" />
<asp:Button ID="BTNSEARCH" runat="server" OnClick="BTNSEARCH_Click" />
<cc1:CalendarExtender ID="CalendarExtenderBRFROM" runat="server" TargetControlID="txtBFrom" />
<cc1:CalendarExtender ID="CalendarExtenderBRTO" runat="server" TargetControlID="txtBTo" />
<div id="Div1" runat="server"></div>
<asp:ListView ID="Briefing_Agent" runat="server"><LayoutTemplate><div id="itemPlaceholder" runat="server" /></LayoutTemplate>
<ItemTemplate><div><b><%# Eval("b_Subject") %></b><%# Server.HtmlDecode(Eval("B_Script").ToString()) %></div></ItemTemplate></asp:ListView>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="Tabpanel11" runat="server" HeaderText="Tabpanel11"><ContentTemplate>
<iframe id="iframeChatHistory" runat="server"></iframe>
</ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
<asp:Label ID="Hide_Phone_No" runat="server" />
<asp:Label ID="lblMsg" runat="server" />
<asp:Image ID="Company_Logo" runat="server" />
<asp:Label ID="lblLoinId" runat="server" />
<asp:Label ID="lblLoginTime" runat="server" />
<asp:Label ID="lblExtentionNo" runat="server" />
<asp:Label ID="lblBreakTime" runat="server" />
<asp:Label ID="lblwrap" runat="server" />
<asp:Label ID="lblExtentionStatus" runat="server" />
<asp:Label ID="lblCampaign" runat="server" />
<asp:Label ID="lblTerminal" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Button ID="btnTime" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
</ContentTemplate></asp:UpdatePanel>
<asp:LinkButton ID="HyperLink2" runat="server" OnClick="HyperLink2_Click" />
<asp:LinkButton ID="lnkHome" runat="server" OnClick="lnkHome_Click" />
<asp:HyperLink ID="HyperLink4" runat="server" />
<div id="ViewEmail" runat="server"></div>
<asp:HyperLink ID="Report" runat="server" />
<div id="calLogReport" runat="server"></div>
<asp:LinkButton ID="HyperLink5" runat="server" OnClick="HyperLink5_Click" />
<div id="Searchrecord" runat="server"></div>
<asp:HyperLink ID="HyperLink1" runat="server" />
<div id="customreport" runat="server"></div>
<asp:HyperLink ID="HyperLink3" runat="server" />
<asp:LinkButton ID="Logout" runat="server" OnClick="Logout_Click" />
<asp:HyperLink ID="LinkButton1" runat="server" />
<div id="chngpwd" runat="server"></div>
<div id="softPhoneDiv" runat="server"><iframe id="softphone" runat="server"></iframe></div>
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
</form>
</body>
</html>
