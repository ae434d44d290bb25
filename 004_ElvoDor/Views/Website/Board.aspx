<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><title>ElvoDor</title></head>
<body>
    <h2>Your website</h2>
    <p>
        <%= Html.ActionLink("Pages", "GetPages") %> |
        <%= Html.ActionLink("Menus and websites", "MenuEdit") %> |
        <%= Html.ActionLink("Publish", "PublishWebsite") %> |
        <%= Html.ActionLink("Change password", "ChangePassword", "Account") %> |
        <%= Html.ActionLink("Log off", "LogOff", "Account") %>
    </p>
    <form method="get" action="<%= Url.Content("~/Website/EditPage") %>">Page ID <input name="id" size="4" /> <input type="submit" value="Edit page" /></form>
    <form method="get" action="<%= Url.Content("~/Contents/ContentsForPage") %>">Page ID <input name="id" size="4" /> <input type="submit" value="Contents of page" /></form>
    <% Html.RenderPartial("Scaffold", new[] { "Contents", "PageID Title ElementMatchCriteria AttributeToMatch Html" }); %>
</body>
</html>
