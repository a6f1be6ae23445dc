<%@ Page Language="C#" Inherits="fenterix" %>
