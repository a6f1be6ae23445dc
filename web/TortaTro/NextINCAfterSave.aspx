<%@ Page Language="C#" Inherits="TortaTro_NextINCAfterSave" %>
