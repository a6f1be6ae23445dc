<%@ Page Language="C#" Inherits="windshield" %>
