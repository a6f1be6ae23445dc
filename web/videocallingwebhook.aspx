<%@ Page Language="C#" Inherits="videocallingwebhook" %>
