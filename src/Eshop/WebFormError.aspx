<%@ Page Language="C#" AutoEventWireup="true" Inherits="Eshop.WebFormError" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>E-shop</title></head>
<body>
    <h2><asp:Label ID="Label2" runat="server">Chyba / Error</asp:Label></h2>
    <p><asp:Label ID="Label1" runat="server" /></p>
    <p><asp:Label ID="Label3" runat="server"><a href="Default.aspx">E-shop</a></asp:Label></p>
</body>
</html>
