<%@ Control Language="C#" AutoEventWireup="true" Inherits="Eshop.components.Header" %>
<div class="header">
    <asp:HyperLink ID="HyperLink10" runat="server" NavigateUrl="~/Eshop/Default.aspx">E-shop</asp:HyperLink>
    <asp:Label ID="Label1" runat="server" />
    <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" DataSource="<%# dataSet2 %>" DataMember="Table1" DataTextField="zkratka" DataValueField="id" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />
    <br />
    <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Eshop/Default.aspx" /> |
    <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/Eshop/Sekce.aspx?operation=1" /> |
    <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/Eshop/WebFormRegistrace.aspx" /> |
    <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="~/Eshop/WebFormRegistrace.aspx" /> |
    <asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="~/Eshop/Kontakty.aspx" /> |
    <asp:HyperLink ID="HyperLink6" runat="server" NavigateUrl="~/Eshop/ObjednatsRegistraci.aspx" /> |
    <asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="~/Eshop/WebFormObjednatbezRegistrace.aspx" />
    <asp:HyperLink ID="Hyperlink9" runat="server" NavigateUrl="~/Eshop/Sekce.aspx?operation=666" />
    <br />
    <asp:HyperLink ID="HyperLink8" runat="server" NavigateUrl="~/Eshop/ObjednatsRegistraci.aspx" />
    <asp:Label ID="Label2" runat="server" /> <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label3" runat="server" /> <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label7" runat="server" /> <asp:Label ID="Label6" runat="server" />
    <asp:LinkButton ID="LinkButton1" runat="server" CausesValidation="false" OnClick="LinkButton1_Click">Odhlásit / Sign out</asp:LinkButton>
    <hr />
</div>
