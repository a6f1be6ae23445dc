<%@ Page Language="C#" Inherits="Radiate_RadiateAfterSave" %>
