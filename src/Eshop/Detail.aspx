<%@ Page Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" Inherits="Eshop.WebFormDetail" Title="E-shop" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" /></h2>
    <asp:Image ID="Image1" runat="server" Width="200" />
    <p><asp:Label ID="Label2" runat="server" /></p>
    <p><asp:Label ID="Label3" runat="server" /> / <asp:Label ID="Label4" runat="server" /></p>
</asp:Content>
