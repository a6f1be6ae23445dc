<%@ Page Language="C#" Inherits="CyvaTia_meltaviaupdatestatus" %>
