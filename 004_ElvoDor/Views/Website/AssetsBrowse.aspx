<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<ElvoDor.Models.View.AssetsBrowseViewModel>" %>
<html>
<head><title>ElvoDor: assets</title></head>
<body>
    <h2>Assets</h2>
    <p>Links to these from the page that opened this list:</p>
    <ul>
    <% foreach (string asset in Model.WebsiteAssets) { %>
        <li><%= Html.Encode(asset) %></li>
    <% } %>
    </ul>
</body>
</html>
