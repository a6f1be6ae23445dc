<%@ Page Language="C#" Inherits="Winshildwaapi" %>
