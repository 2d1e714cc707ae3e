<%@ Control Language="C#" AutoEventWireup="true" Inherits="Eshop.components.Footer" %>
<div class="footer">
    <hr />
    <asp:Image ID="Image1" runat="server" AlternateText="E-shop" Visible="false" />
    <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Eshop/Default.aspx" /> |
    <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/Eshop/Sekce.aspx?operation=1" /> |
    <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/Eshop/WebFormRegistrace.aspx" /> |
    <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="~/Eshop/WebFormRegistrace.aspx" /> |
    <asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="~/Eshop/Kontakty.aspx" /> |
    <asp:HyperLink ID="HyperLink6" runat="server" NavigateUrl="~/Eshop/ObjednatsRegistraci.aspx" /> |
    <asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="~/Eshop/WebFormRegistrace.aspx" />
    <asp:HyperLink ID="Hyperlink8" runat="server" NavigateUrl="~/Eshop/Sekce.aspx?operation=666" />
    <br />
    <asp:Label ID="Label2" runat="server" />
</div>
