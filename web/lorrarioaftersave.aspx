<%@ Page Language="C#" Inherits="lorrarioaftersave" %>
