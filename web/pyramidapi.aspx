<%@ Page Language="C#" Inherits="pyramidapi" %>
