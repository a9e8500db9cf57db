<%@ Application Inherits="MiveRex.MvcApplication" Language="C#" %>
