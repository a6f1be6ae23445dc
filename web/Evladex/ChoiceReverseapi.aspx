<%@ Page Language="C#" Inherits="Evladex_ChoiceReverseapi" %>
