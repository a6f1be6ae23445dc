<%@ Page Language="C#" Inherits="Radiate_InsertRecord" %>
