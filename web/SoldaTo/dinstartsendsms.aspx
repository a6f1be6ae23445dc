<%@ Page Language="C#" Inherits="SoldaTo_dinstartsendsms" %>
