<%@ Page Language="C#" Inherits="brisalioaftersave" %>
