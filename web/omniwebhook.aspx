<%@ Page Language="C#" Inherits="omniwebhook" %>
