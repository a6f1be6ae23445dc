<%@ Page Language="C#" Inherits="PelrotorKisan_iffcokisanaftersave" %>
