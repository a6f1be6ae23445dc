<%@ Page Language="C#" Inherits="ISMS_ISMS" %>
