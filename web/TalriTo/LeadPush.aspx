<%@ Page Language="C#" Inherits="TalriTo_LeadPush" %>
