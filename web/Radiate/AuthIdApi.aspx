<%@ Page Language="C#" Inherits="Radiate_AuthIdApi" %>
