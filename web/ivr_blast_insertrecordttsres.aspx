<%@ Page Language="C#" Inherits="ivr_blast_insertrecordttsres" %>
