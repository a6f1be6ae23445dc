<%@ Page Language="C#" Inherits="TeleCallerConsole" %>
