<%@ Page Language="C#" Inherits="call_details_addinfo_api" %>
