<%@ Page Language="C#" Inherits="ringler" %>
