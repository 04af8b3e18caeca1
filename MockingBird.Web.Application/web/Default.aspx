<%@ Page Language="C#" Inherits="MockingBird.Web.Application._Default" %>
<!DOCTYPE html>
<html>
<head><title>MockingBird Web Application</title></head>
<body>
  <form id="form1" runat="server">
    <h1>MockingBird Web Application</h1>
    <p>POST SOAP requests to /&lt;Endpoint&gt;.asmx.</p>
  </form>
</body>
</html>
