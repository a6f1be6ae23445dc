<%@ Page Language="C#" Inherits="Evladex_DORDEVO_dordevosmsapi" %>
