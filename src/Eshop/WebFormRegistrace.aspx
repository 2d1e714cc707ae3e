<%@ Page Language="C#" MasterPageFile="~/MasterPage2.Master" AutoEventWireup="true" Inherits="Eshop.WebFormRegistrace" Title="E-shop" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="Label43" runat="server" /></h3>
    <table>
            <tr><td><asp:Label ID="Label1" runat="server" /></td><td><asp:TextBox ID="TextBox3" runat="server" OnTextChanged="TextBox3_TextChanged" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox3" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label2" runat="server" /></td><td><asp:TextBox ID="TextBox2" runat="server" TextMode="Password" OnTextChanged="TextBox2_TextChanged" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox2" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td></td><td><asp:Button ID="Button3" runat="server" CausesValidation="false" OnClick="Button3_Click" /></td></tr>
            <tr><td><asp:Label ID="Label3" runat="server" /></td><td><asp:TextBox ID="TextBox1" runat="server" TextMode="Password" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="TextBox1" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label4" runat="server" /></td><td><asp:RadioButton ID="RadioButton1" runat="server" GroupName="pohlavi" Checked="true" /> <asp:RadioButton ID="RadioButton2" runat="server" GroupName="pohlavi" /></td></tr>
            <tr><td></td><td><asp:CheckBox ID="CheckBox2" runat="server" /></td></tr>
    </table>
    <h3><asp:Label ID="Label5" runat="server" /></h3>
    <h4><asp:Label ID="Label8" runat="server" /></h4>
    <table>
            <tr><td><asp:Label ID="Label9" runat="server" /></td><td><asp:TextBox ID="TextBox4" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label10" runat="server" /></td><td><asp:TextBox ID="TextBox5" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="TextBox5" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label16" runat="server" /></td><td><asp:TextBox ID="TextBox10" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="TextBox10" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label11" runat="server" /></td><td><asp:TextBox ID="TextBox6" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label12" runat="server" /></td><td><asp:TextBox ID="TextBox7" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="TextBox7" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label17" runat="server" /></td><td><asp:TextBox ID="TextBox11" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="TextBox11" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label13" runat="server" /></td><td><asp:TextBox ID="TextBox8" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="TextBox8" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label18" runat="server" /></td><td><asp:TextBox ID="TextBox12" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="TextBox12" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label14" runat="server" /></td><td><asp:DropDownList ID="DropDownList1" runat="server" DataSource="<%# dataSet1 %>" DataMember="staty" DataTextField="nazev" DataValueField="id" /></td></tr>
            <tr><td><asp:Label ID="Label15" runat="server" /></td><td><asp:TextBox ID="TextBox9" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="TextBox9" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
            <tr><td><asp:Label ID="Label19" runat="server" /></td><td><asp:TextBox ID="TextBox13" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="TextBox13" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
    </table>
    <h4><asp:Label ID="Label44" runat="server" /></h4>
    <p><asp:Label ID="Label20" runat="server" /></p>
    <table>
            <tr><td><asp:Label ID="Label21" runat="server" /></td><td><asp:TextBox ID="TextBox14" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label22" runat="server" /></td><td><asp:TextBox ID="TextBox15" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label26" runat="server" /></td><td><asp:TextBox ID="TextBox18" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label23" runat="server" /></td><td><asp:TextBox ID="TextBox16" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label27" runat="server" /></td><td><asp:TextBox ID="TextBox19" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label24" runat="server" /></td><td><asp:DropDownList ID="DropDownList2" runat="server" DataSource="<%# dataSet1 %>" DataMember="staty" DataTextField="nazev" DataValueField="id" /></td></tr>
            <tr><td><asp:Label ID="Label25" runat="server" /></td><td><asp:TextBox ID="TextBox17" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label28" runat="server" /></td><td><asp:TextBox ID="TextBox20" runat="server" /></td></tr>
    </table>
    <p><asp:Label ID="Label41" runat="server" /> <asp:CheckBox ID="CheckBox1" runat="server" /></p>
    <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" />
</asp:Content>
