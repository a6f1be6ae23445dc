<%@ Page Language="C#" Inherits="AfterSaveMELVALINSendEmail" %>
