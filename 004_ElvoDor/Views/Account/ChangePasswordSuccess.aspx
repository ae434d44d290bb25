<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><title>Change Password</title></head>
<body>
    <h2>Change Password</h2>
    <p>Your password has been changed. <%= Html.ActionLink("Back to the board", "Board", "Website") %></p>
</body>
</html>
