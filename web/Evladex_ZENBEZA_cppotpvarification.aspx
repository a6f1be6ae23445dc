<%@ Page Language="C#" Inherits="Evladex_ZENBEZA_cppotpvarification1" %>
