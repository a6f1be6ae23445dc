<%@ Page Language="C#" Inherits="AfterSaveURlSymeria" %>
