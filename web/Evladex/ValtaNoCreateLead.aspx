<%@ Page Language="C#" Inherits="Evladex_ValtaNoCreateLead" %>
