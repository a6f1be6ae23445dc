<%@ Page Language="C#" Inherits="evvemexaftersave" %>
