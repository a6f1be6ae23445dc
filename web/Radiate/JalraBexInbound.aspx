<%@ Page Language="C#" Inherits="Radiate_JalraBexInbound" %>
