<%@ Page Language="C#" Inherits="TalviRa_TalviRa" %>
