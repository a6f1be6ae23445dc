<%@ Page Language="C#" Inherits="AfterSaveBelriRix" %>
