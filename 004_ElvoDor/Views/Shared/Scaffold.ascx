<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<string[]>" %>
<%-- Forms for the scaffold of one controller: Model is { controller, "Field Field ..." }. --%>
<% string controller = Model[0]; %>
<h3><%= controller %></h3>
<% foreach (string action in new[] { "Create", "Edit", "EditMultiple" }) { %>
<form method="post" action="<%= Url.Content("~/" + controller + "/" + action) %>" onsubmit="return send(this, <%= action == "EditMultiple" ? "true" : "false" %>)">
    <% for (int row = 0; row < (action == "EditMultiple" ? 2 : 1); row++) { %>
    <div>
        <%= action %>
        <% if (action != "Create") { %>ID <input name="id" size="4" /><% } %>
        <% foreach (string field in Model[1].Split(' ')) { %><%= field %> <input name="<%= field %>" /> <% } %>
    </div>
    <% } %>
    <input type="submit" value="<%= action %>" />
</form>
<% } %>
<script type="text/javascript">
    // Empty boxes are not sent, so they leave their fields as they are. EditMultiple takes
    // "ID.Field" names: each row's fields are named after its ID.
    function send(form, by_row) {
        var rows = form.getElementsByTagName("div");
        for (var i = 0; i < rows.length; i++) {
            var inputs = rows[i].getElementsByTagName("input");
            for (var j = inputs.length - 1; j >= 0; j--) {
                if (inputs[j].value == "")
                    inputs[j].name = "";
                else if (by_row)
                    inputs[j].name = j == 0 ? "" : inputs[0].value + "." + inputs[j].name;
            }
        }
        return true;
    }
</script>
