<%@ Page Language="C#" Inherits="ExternalAPI1" %>
