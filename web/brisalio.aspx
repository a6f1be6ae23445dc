<%@ Page Language="C#" Inherits="brisalio" %>
