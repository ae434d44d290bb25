<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><title>Change Password</title></head>
<body>
    <h2>Change Password</h2>
    <p>New passwords must be at least <%= ViewData["PasswordLength"] %> characters.</p>
    <%= Html.ValidationSummary() %>
    <form method="post">
        <p>Current password <input type="password" name="currentPassword" /></p>
        <p>New password <input type="password" name="newPassword" /></p>
        <p>Confirm new password <input type="password" name="confirmPassword" /></p>
        <p><input type="submit" value="Change Password" /></p>
    </form>
</body>
</html>
