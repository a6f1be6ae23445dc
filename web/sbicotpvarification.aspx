<%@ Page Language="C#" Inherits="sbicotpvarification" %>
