<%@ WebService Language="C#" Class="fileUpload" %>
