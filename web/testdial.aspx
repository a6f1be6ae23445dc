<%@ Page Language="C#" Inherits="testdial" %>
