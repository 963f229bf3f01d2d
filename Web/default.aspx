<%@ Page Language="C#" AutoEventWireup="false" Inherits="PMWeb.DefaultPage" %>
<html>
<head><title>登录</title></head>
<body>
<form id="LoginForm" runat="server">
	<p>用户名 <asp:TextBox id="LoginId" runat="server" /></p>
	<p>密码 <asp:TextBox id="Password" TextMode="Password" runat="server" /></p>
	<p><asp:Button id="LoginButton" Text="登录" runat="server" /></p>
	<p><asp:Label id="Message" runat="server" /></p>
</form>
</body>
</html>
