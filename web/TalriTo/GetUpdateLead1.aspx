<%@ Page Language="C#" Inherits="TalriTo_GetUpdateLead1" %>
