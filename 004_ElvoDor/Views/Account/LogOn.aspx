<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><title>Log On</title></head>
<body>
    <h2>Log On</h2>
    <%= Html.ValidationSummary() %>
    <form method="post">
        <p>Username <input name="userName" /></p>
        <p>Password <input type="password" name="password" /></p>
        <p><input type="checkbox" name="rememberMe" value="true" /> Remember me</p>
        <p><input type="submit" value="Log On" /></p>
    </form>
    <p><%= Html.ActionLink("Register", "Register") %></p>
</body>
</html>
