<%@ Page Language="C#" Inherits="Evladex_sbicpppolicycreation" %>
