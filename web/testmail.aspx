<%@ Page Language="C#" Inherits="testmail" %>
