<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<ElvoDor.Models.logical.Website>" %>
<html>
<head><title>ElvoDor: publish</title></head>
<body>
    <h2>Publish</h2>
    <% if (BulletOnRails4NET.StringUtils.IsBlank(Model.WebsiteProductionPath)) { %>
    <p>The website was rendered; it has no production path to publish to.</p>
    <% } else { %>
    <p>The website was published to <%= Html.Encode(Model.WebsiteProductionPath) %>.</p>
    <% } %>
    <p><%= Html.ActionLink("Back to the board", "Board") %></p>
</body>
</html>
