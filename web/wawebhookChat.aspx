<%@ Page Language="C#" Inherits="wawebhookChat" %>
