<%@ Control Language="C#" AutoEventWireup="true" Inherits="Eshop.components.napistenam" %>
<div class="napistenam">
    <asp:Label ID="Label3" runat="server" /><br />
    <asp:TextBox ID="TextBox3" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox3" Display="Dynamic">*</asp:RequiredFieldValidator><br />
    <asp:Label ID="Label1" runat="server" /><br />
    <asp:TextBox ID="TextBox1" runat="server" /><br />
    <asp:Label ID="Label2" runat="server" /><br />
    <asp:TextBox ID="TextBox2" runat="server" TextMode="MultiLine" Rows="6" Columns="40" /><br />
    <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" />
</div>
