<%@ Page Language="C#" Inherits="Evladex_knowlaritydialer" %>
