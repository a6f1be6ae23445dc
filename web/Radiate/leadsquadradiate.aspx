<%@ Page Language="C#" Inherits="Radiate_leadsquadradiate" %>
