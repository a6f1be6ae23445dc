<%@ Page Language="C#" Inherits="JalraBex_downloadrecording" %>
