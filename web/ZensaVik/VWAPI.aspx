<%@ Page Language="C#" Inherits="ZensaVik_VWAPI" %>
