<%@ Page Language="C#" Inherits="aplusaftersave" %>
