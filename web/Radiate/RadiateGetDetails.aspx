<%@ Page Language="C#" Inherits="Radiate_RadiateGetDetails" %>
