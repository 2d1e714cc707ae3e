<%@ Page Language="C#" MasterPageFile="~/MasterPage2.Master" AutoEventWireup="true" Inherits="Eshop.WebFormKontakty" Title="E-shop" %>
<%@ Register TagPrefix="uc" TagName="napistenam" Src="~/Eshop/components/napistenam.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><asp:Label ID="Label2" runat="server" /></p>
    <uc:napistenam ID="Napistenam1" runat="server" />
</asp:Content>
