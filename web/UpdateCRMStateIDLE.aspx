<%@ Page Language="C#" Inherits="UpdateCRMStateIDLE" %>
