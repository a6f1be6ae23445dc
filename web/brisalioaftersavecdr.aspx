<%@ Page Language="C#" Inherits="brisalioaftersavecdr" %>
