<%@ Page Language="C#" Inherits="TalriTo_TalriTo_GetUpdateLead" %>
