<%@ Page Language="C#" Inherits="LMSAfterSave" %>
