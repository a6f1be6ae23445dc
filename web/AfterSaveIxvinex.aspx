<%@ Page Language="C#" Inherits="AfterSaveIxvinex" %>
