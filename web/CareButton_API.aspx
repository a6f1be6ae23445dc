<%@ Page Language="C#" Inherits="CareButton_API" %>
