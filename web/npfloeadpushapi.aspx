<%@ Page Language="C#" Inherits="npfloeadpushapi" %>
