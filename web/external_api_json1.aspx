<%@ Page Language="C#" Inherits="external_api_json1" %>
