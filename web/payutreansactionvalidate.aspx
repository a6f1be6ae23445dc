<%@ Page Language="C#" Inherits="payutreansactionvalidate" %>
