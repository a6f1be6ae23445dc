<%@ Page Language="C#" Inherits="AfterSaveURlIxneBex" %>
