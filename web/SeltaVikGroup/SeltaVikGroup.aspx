<%@ Page Language="C#" Inherits="SeltaVikGroup_SeltaVikGroup" %>
