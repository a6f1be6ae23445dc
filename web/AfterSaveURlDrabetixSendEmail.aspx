<%@ Page Language="C#" Inherits="AfterSaveURlDrabetixSendEmail" %>
