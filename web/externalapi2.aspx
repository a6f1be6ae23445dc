<%@ Page Language="C#" Inherits="externalapi2" %>
