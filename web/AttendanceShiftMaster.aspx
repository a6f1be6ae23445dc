<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="AttendanceShiftMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" ValidationGroup="v" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
    <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="false" />
    <asp:Panel ID="Panel2" runat="server">
      <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
        <asp:DropDownList ID="ddSearch" runat="server">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem Value="sShift_Name">Shift Name</asp:ListItem>
          <asp:ListItem Value="sFrom_Hrs">From</asp:ListItem>
          <asp:ListItem Value="sTo_Hrs">To</asp:ListItem>
          <asp:ListItem Value="nHalf_Day_Duration">Half Day Duration</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="Search_Opr1" runat="server">
          <asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:RadioButtonList ID="RadioButtonList1" runat="server">
          <asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem>
        </asp:RadioButtonList>
        <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem Value="sShift_Name">Shift Name</asp:ListItem>
          <asp:ListItem Value="sFrom_Hrs">From</asp:ListItem>
          <asp:ListItem Value="sTo_Hrs">To</asp:ListItem>
          <asp:ListItem Value="nHalf_Day_Duration">Half Day Duration</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="Search_Opr2" runat="server">
          <asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtSearch1" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
        <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
      </ContentTemplate></asp:UpdatePanel>
    </asp:Panel>
    <cc1:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" TargetControlID="Panel2" />
    <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
      <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Details"><ContentTemplate>
        <asp:Label ID="lblUniqueId" runat="server" Visible="false" />
        <asp:TextBox ID="Shift_Name" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Shift_Name" ErrorMessage="Value Required!" ValidationGroup="v" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
        <asp:DropDownList ID="From_Hrs" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
        <asp:DropDownList ID="From_MM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
        <asp:DropDownList ID="To_Hr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
        <asp:DropDownList ID="To_Mm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
        <asp:TextBox ID="Half_Day_Duration" runat="server" Text="0" />
        <asp:DropDownList ID="Agent_Group_Id" runat="server" />
        <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
        <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
        <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
        <asp:Label ID="lblAddRight" runat="server" Visible="false" />
        <asp:Label ID="lblEditRight" runat="server" Visible="false" />
        <asp:Label ID="lblDelRight" runat="server" Visible="false" />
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
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>
