<%@ Page Language="C#" MasterPageFile="~/MasterPage2.Master" AutoEventWireup="true" Inherits="Eshop.WebFormObjednatsRegistraci" Title="E-shop" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="Label1" runat="server" /></h3>
    <asp:Panel ID="Panel1" runat="server">
        <table>
            <tr><td><asp:Label ID="Label2" runat="server" /></td><td><asp:TextBox ID="TextBox1" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label3" runat="server" /></td><td><asp:TextBox ID="TextBox2" runat="server" TextMode="Password" /></td></tr>
            <tr><td></td><td><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /> <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1_Click" /></td></tr>
        </table>
    </asp:Panel>
    <p><asp:Label ID="Label4" runat="server" /><br />
        <asp:RadioButton ID="RadioButton1" runat="server" GroupName="doruceni" Checked="true" /><br />
        <asp:RadioButton ID="RadioButton2" runat="server" GroupName="doruceni" /></p>
    <p><asp:Label ID="Label5" runat="server" /></p>
    <p><asp:Label ID="Label6" runat="server" /><br />
        <asp:RadioButton ID="RadioButton3" runat="server" GroupName="platba" Checked="true" /><br />
        <asp:RadioButton ID="RadioButton5" runat="server" GroupName="platba" /></p>
    <p><asp:Label ID="Label7" runat="server" /></p>
    <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" />
</asp:Content>
