<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><title>ElvoDor: menus and websites</title></head>
<body>
    <h2>Menus and websites</h2>
    <p><%= Html.ActionLink("Back to the board", "Board") %></p>
    <% Html.RenderPartial("Scaffold", new[] { "Menu", "WebsiteID ElementMatchCriteria AttributeToMatch StartLevel EndLevel" }); %>
    <% Html.RenderPartial("Scaffold", new[] { "Website", "TemplateFolder TemplateMainFile ProductionFilePath" }); %>
</body>
</html>
