<%@ Page Language="C#" Inherits="Evladex_AgentStatusAPI" %>
