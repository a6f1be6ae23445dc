<%@ Page Language="C#" Inherits="ACS_acsdialno" %>
