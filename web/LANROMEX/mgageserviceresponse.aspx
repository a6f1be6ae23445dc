<%@ Page Language="C#" Inherits="LANROMEX_mgageServiceResponse" %>
