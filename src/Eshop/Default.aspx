<%@ Page Language="C#" MasterPageFile="~/MasterPage.Master" Title="E-shop" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
</asp:Content>
