<%@ Page Language="C#" Inherits="synwaysmsapi" %>
