<%@ Page Language="C#" Inherits="AuthIdsResponse" %>
