<%@ Application Codebehind="src/Global.asax.cs" Inherits="CourseManager.WebUI.MvcApplication" Language="C#" %>
