<%@ Page Language="C#" MasterPageFile="~/MasterPage2.Master" AutoEventWireup="true" Inherits="Eshop.WebFormMsg" Title="E-shop" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><asp:Label ID="Label2" runat="server" /></p>
</asp:Content>
