<%@ Page Language="C#" Inherits="MockingBird.Simulator.Interceptors.Classic._Default" %>
<!DOCTYPE html>
<html>
<head><title>MockingBird Simulator</title></head>
<body>
  <form id="form1" runat="server">
    <h1>MockingBird Simulator</h1>
    <p>POST SOAP requests to /&lt;anything&gt;/&lt;Endpoint&gt;.asmx (or .svc).</p>
  </form>
</body>
</html>
