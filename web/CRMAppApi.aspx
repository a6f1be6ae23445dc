<%@ Page Language="C#" Inherits="CRMAppApi" %>
