<%@ Page Language="C#" Inherits="omniaftersave" %>
