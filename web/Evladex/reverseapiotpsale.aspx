<%@ Page Language="C#" Inherits="Evladex_reverseapiotpsale" %>
