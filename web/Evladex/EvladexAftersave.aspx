<%@ Page Language="C#" Inherits="Evladex_EvladexAftersave" %>
