<%@ Page Language="C#" Inherits="SeltaVikGroup" %>
