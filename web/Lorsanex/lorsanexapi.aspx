<%@ Page Language="C#" Inherits="Lorsanex_lorsanexapi" %>
