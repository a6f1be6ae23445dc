<%@ Page Language="C#" Inherits="garterixhook" %>
