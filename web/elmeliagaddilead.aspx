<%@ Page Language="C#" Inherits="elmeliagaddilead" %>
