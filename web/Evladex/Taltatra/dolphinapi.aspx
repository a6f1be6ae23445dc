<%@ Page Language="C#" Inherits="Evladex_Taltatra_DolphinApi.Evladex_Taltatra_DolphinApi" %>
