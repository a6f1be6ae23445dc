<%@ Page Language="C#" Inherits="Evladex_Choice_Process_choiceaftersave" %>
