<%@ Page Language="C#" Inherits="JalraBex_Brirorex_imaftersave" %>
