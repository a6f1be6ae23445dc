<%@ Page Language="C#" Inherits="gailaftersave" %>
