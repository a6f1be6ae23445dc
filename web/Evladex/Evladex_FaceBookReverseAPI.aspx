<%@ Page Language="C#" Inherits="Evladex_Evladex_FaceBookReverseAPI" %>
