<%@ Page Language="C#" Inherits="cppotpvarification" %>
