<%@ Control Language="C#" AutoEventWireup="true" Inherits="Eshop.components.nejprovanejsizbozi" %>
<div class="nejprodavanejsi">
    <asp:Label ID="Label1" runat="server" Font-Bold="true" />
    <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataSource="<%# dataSet1 %>" DataMember="nejprodavanejsi">
        <Columns>
            <asp:BoundColumn DataField="name" />
            <asp:BoundColumn DataField="cena" DataFormatString="{0:0.00}" />
            <asp:TemplateColumn>
                <ItemTemplate><s><%# DataBinder.Eval(Container.DataItem, "beznacena", "{0:0.00}") %></s></ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:Label ID="Label5" runat="server" Font-Bold="true" />
    <asp:DataList ID="DataList1" runat="server" DataSource="<%# dataSet1 %>" DataMember="textovainzerce">
        <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "obsah") %></ItemTemplate>
    </asp:DataList>
</div>
