<%@ Application Language="C#" %>
<script runat="server">
	// ASP.NET names the response encoding in a page's Content-Type; Mono does so only when Charset is set.
	void Application_PreRequestHandlerExecute(object sender, EventArgs e)
	{
		if (Context.Handler is System.Web.UI.Page) Response.Charset = Response.ContentEncoding.WebName;
	}
</script>
