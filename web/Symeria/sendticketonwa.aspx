<%@ Page Language="C#" Inherits="Symeria_sendticketonwa" %>
