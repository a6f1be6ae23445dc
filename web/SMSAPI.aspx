<%@ Page Language="C#" Inherits="SMSAPI" %>
