<%@ Application Inherits="ASP.global_asax" ClassName="EshopApplication" Language="C#" %>
