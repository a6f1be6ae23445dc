<%@ Page Language="C#" Inherits="evlalio_rblaftersave" %>
