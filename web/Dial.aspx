<%@ Page Language="C#" Inherits="Dial" %>
