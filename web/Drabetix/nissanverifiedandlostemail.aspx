<%@ Page Language="C#" Inherits="Drabetix_nissanverifiedandlostemail" %>
