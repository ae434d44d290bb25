<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><title>Register</title></head>
<body>
    <h2>Register</h2>
    <p>Passwords must be at least <%= ViewData["PasswordLength"] %> characters.</p>
    <%= Html.ValidationSummary() %>
    <form method="post">
        <p>Username <input name="userName" /></p>
        <p>Email <input name="email" /></p>
        <p>Password <input type="password" name="password" /></p>
        <p>Confirm password <input type="password" name="confirmPassword" /></p>
        <p><input type="submit" value="Register" /></p>
    </form>
</body>
</html>
