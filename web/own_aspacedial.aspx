<%@ Page Language="C#" Inherits="own_aspacedial" %>
