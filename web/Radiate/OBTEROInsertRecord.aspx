<%@ Page Language="C#" Inherits="Radiate_OBTEROInsertRecord" %>
