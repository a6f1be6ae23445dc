<%@ Page Language="C#" Inherits="JalraBex_blinedtransferapi" %>
