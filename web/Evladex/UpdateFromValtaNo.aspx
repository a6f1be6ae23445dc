<%@ Page Language="C#" Inherits="Evladex_UpdateFromValtaNo" %>
