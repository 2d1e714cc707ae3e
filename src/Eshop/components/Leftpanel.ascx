<%@ Control Language="C#" AutoEventWireup="true" Inherits="Eshop.components.Leftpanel" %>
<div class="leftpanel">
    <asp:TextBox ID="TextBox1" runat="server" Visible="false" />
    <asp:TextBox ID="TextBox5" runat="server" Visible="false" />
    <asp:Label ID="Label1" runat="server" /><br />
    <asp:TextBox ID="TBSearch" runat="server" />
    <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="&gt;&gt;" OnClick="ImageButton1_Click" /><br />
    <asp:CheckBox ID="CheckBox1" runat="server" /><br />
    <asp:Label ID="Label4" runat="server" /><br />
    <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" DataSource="<%# dataSet1 %>" DataMember="sekce" DataTextField="nazev" DataValueField="id" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /><br />
    <asp:Label ID="Label5" runat="server" /><br />
    <asp:Label ID="Label2" runat="server" />
    <asp:TextBox ID="TextBoxCenaod" runat="server" Columns="6" AutoPostBack="true" OnTextChanged="TextBoxCenaod_TextChanged" />
    <asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="TextBoxCenaod" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic">*</asp:RangeValidator><br />
    <asp:Label ID="Label3" runat="server" />
    <asp:TextBox ID="TextBoxCenado" runat="server" Columns="6" AutoPostBack="true" OnTextChanged="TextBoxCenado_TextChanged" />
    <asp:RangeValidator ID="RangeValidator2" runat="server" ControlToValidate="TextBoxCenado" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic">*</asp:RangeValidator>
</div>
