<%@ Page Language="C#" Inherits="SANSMSAPI" %>
