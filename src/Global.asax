<%@ Application Inherits="ICompliance.MvcApplication" Language="C#" %>
