<%@ Page Language="C#" Inherits="biharlokshikayat" %>
