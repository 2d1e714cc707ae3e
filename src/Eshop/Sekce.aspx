<%@ Page Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" Inherits="Eshop.Migrated_WebFormSekce" Title="E-shop" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" /></h2>
    <h3><asp:Label ID="Label2" runat="server" /></h3>
    <p><asp:Label ID="Label3" runat="server" /></p>
    <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataSource="<%# dataView1 %>" OnSelectedIndexChanged="DataGrid1_SelectedIndexChanged" OnDataBinding="DataGrid1_DataBinding">
        <Columns>
            <asp:TemplateColumn>
                <ItemTemplate><img src='<%# DataBinder.Eval(Container.DataItem, "image") %>' alt='<%# DataBinder.Eval(Container.DataItem, "name") %>' width="60" /></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="name" HeaderText="Název / Name" SortExpression="nazev" />
            <asp:BoundColumn DataField="cena" HeaderText="Cena / Price" SortExpression="cena" DataFormatString="{0:0.00}" />
            <asp:BoundColumn DataField="jednotka" />
            <asp:TemplateColumn>
                <ItemTemplate><asp:LinkButton ID="LinkButtonKoupit" runat="server" CommandName="koupit" CommandArgument='<%# DataBinder.Eval(Container.DataItem, "id") %>' CausesValidation="false">Koupit / Buy</asp:LinkButton></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn>
                <ItemTemplate><asp:LinkButton ID="LinkButtonDetail" runat="server" CommandName="detail" CommandArgument='<%# DataBinder.Eval(Container.DataItem, "id") %>' CausesValidation="false">Detail</asp:LinkButton></ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
</asp:Content>
