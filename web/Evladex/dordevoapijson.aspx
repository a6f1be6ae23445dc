<%@ Page Language="C#" Inherits="Evladex_dordevoapijson" %>
