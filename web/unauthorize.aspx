<%@ Page Language="C#" %>
<html><head><title>Unauthorized</title></head><body>You are not authorized to open this page.</body></html>
