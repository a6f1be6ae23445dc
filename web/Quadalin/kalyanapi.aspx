<%@ Page Language="C#" Inherits="Quadalin_kalyanapi" %>
