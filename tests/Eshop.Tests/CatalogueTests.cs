/*
 * Drives the catalogue through Shop sessions and reads the grid straight out of the returned HTML:
 * Rows turns it into "name price" strings, and AssertRowsAre compares them as sets. The search,
 * section and price bounds persist within one session, so a test that needs a clean start uses a
 * new Shop. The seeded articles are three coffees in section 1, three teas in section 2 and two
 * articles in section 3, eight in all.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Eshop.Tests
{
    /// <summary>The catalogue (Sekce.aspx) and the left panel that steers it, the basket and the article's page.</summary>
    public class CatalogueTests
    {
        /// <summary>The catalogue's rows as name and price.</summary>
        static List<string> Rows(Shop shop)
        {
            // The grid runs from its id to the first closing table tag after it; a page without
            // the grid gives no rows, which is how a refused value shows.
            int start = shop.Html.IndexOf("ContentPlaceHolder1_DataGrid1");
            if (start < 0) return new List<string>();
            string grid = shop.Html.Substring(start, shop.Html.IndexOf("</table>", start) - start);
            // Only a cell followed directly by a cell of digits and dots counts as a row, so
            // "Černý čaj Assam 100 g" at 99.00 gives "Černý čaj Assam 100 g 99.00".
            return Regex.Matches(grid, "<td>([^<]*)</td><td>([0-9.]+)</td>").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToList();
        }

        /// <summary>
        /// Both sides are sorted ordinally, so the grid's own order doesn't matter here; the
        /// sorting test compares lists directly instead.
        /// </summary>
        static void AssertRowsAre(Shop shop, params string[] expected) =>
            Assert.Equal(expected.OrderBy(r => r, System.StringComparer.Ordinal), Rows(shop).OrderBy(r => r, System.StringComparer.Ordinal));

        static Dictionary<string, string> Form(string name, string value) => new Dictionary<string, string> { [name] = value };

        [Fact]
        public void CatalogueLinkShowsTheFirstSectionAndASectionOfItsOwn()
        {
            var shop = new Shop();
            shop.Get("Sekce.aspx?operation=1");
            AssertRowsAre(shop, "Espresso Brazílie Santos 250 g 189.00", "Káva Etiopie Yirgacheffe 250 g 249.00", "Káva bez kofeinu Kolumbie 250 g 199.00");
            Assert.Equal("Káva", shop.Text("ContentPlaceHolder1_Label2"));
            shop.Get("Sekce.aspx?operation=1&sekce=2");
            Assert.Equal(3, Rows(shop).Count);
            Assert.All(Rows(shop), r => Assert.Contains("čaj", r));
            Assert.Equal("Čaj", shop.Text("ContentPlaceHolder1_Label2"));
            Assert.Equal((string)Shop.Scalar("SELECT text FROM dbo.texty WHERE id = 504 AND language = 1"), shop.Text("ContentPlaceHolder1_Label3"));
        }

        [Fact]
        public void SearchFindsNameOrDescriptionIgnoringCaseFromTheHomePageAndOnTheCatalogue()
        {
            var shop = new Shop();
            shop.Get("Default.aspx");
            shop.Post("Leftpanel1$ImageButton1", Form("Leftpanel1$TBSearch", "ESPRESSO"));
            AssertRowsAre(shop, "Espresso Brazílie Santos 250 g 189.00", "Káva Etiopie Yirgacheffe 250 g 249.00");
            // On the catalogue, the box that keeps the search in the section shows.
            Assert.Contains("Leftpanel1$CheckBox1", shop.Html);
            // Four rows come back: the three teas and Skleněná konvice, which the next test shows
            // is also found by "čaj".
            shop.Post("Leftpanel1$ImageButton1", Form("Leftpanel1$TBSearch", "čaj"));
            Assert.Equal(4, Rows(shop).Count);
            shop.Post("Leftpanel1$ImageButton1", Form("Leftpanel1$TBSearch", ""));
            Assert.Equal(8, Rows(shop).Count);
        }

        [Fact]
        public void SearchKeepsToTheChosenSection()
        {
            var shop = new Shop();
            shop.Get("Sekce.aspx?operation=1&sekce=2");
            // From the home page, the search keeps to the section the shopper chose last.
            shop.Get("Default.aspx");
            // Upper-case "ČAJ" still finds the teas, and section 2, chosen before the home page
            // was opened, keeps out the kettle from section 3.
            shop.Post("Leftpanel1$ImageButton1", Form("Leftpanel1$TBSearch", "ČAJ"));
            Assert.Equal(3, Rows(shop).Count);
            Assert.DoesNotContain(Rows(shop), r => r.StartsWith("Skleněná konvice"));
            // On the catalogue, only with the box ticked.
            shop.Post("Leftpanel1$ImageButton1", new Dictionary<string, string> { ["Leftpanel1$TBSearch"] = "čaj", ["Leftpanel1$CheckBox1"] = "on" });
            Assert.Equal(3, Rows(shop).Count);
            shop.Post("Leftpanel1$ImageButton1", new Dictionary<string, string> { ["Leftpanel1$TBSearch"] = "čaj", ["Leftpanel1$CheckBox1"] = null });
            Assert.Contains(Rows(shop), r => r.StartsWith("Skleněná konvice"));
        }

        [Fact]
        public void SectionListNarrowsTheCatalogueAndAllListsEverySection()
        {
            var shop = new Shop();
            shop.Get("Default.aspx");
            shop.Post("Leftpanel1$DropDownList1", Form("Leftpanel1$DropDownList1", "3"));
            AssertRowsAre(shop, "Ruční mlýnek na kávu 890.00", "Skleněná konvice 0,8 l 450.00");
            shop.Post("Leftpanel1$DropDownList1", Form("Leftpanel1$DropDownList1", "-1"));
            Assert.Equal(8, Rows(shop).Count);
        }

        [Fact]
        public void PriceBoundsFilterTheCatalogueAndANonNumberIsRefused()
        {
            var shop = new Shop();
            shop.Get("Default.aspx");
            shop.Post("Leftpanel1$TextBoxCenaod", Form("Leftpanel1$TextBoxCenaod", "150"));
            Assert.Equal(5, Rows(shop).Count);
            // Five of the eight prices are above 150; 79.50, 99.00 and 129.00 are left out.
            Assert.All(Rows(shop), r => Assert.True(decimal.Parse(r.Split(' ').Last()) > 150));
            shop.Get("Default.aspx");
            // The same session still holds the lower bound of 150, so the upper bound of 200
            // leaves only 189.00 and 199.00, not the cheaper teas.
            shop.Post("Leftpanel1$TextBoxCenado", Form("Leftpanel1$TextBoxCenado", "200"));
            AssertRowsAre(shop, "Espresso Brazílie Santos 250 g 189.00", "Káva bez kofeinu Kolumbie 250 g 199.00");

            var other = new Shop();
            other.Get("Default.aspx");
            other.Post("Leftpanel1$TextBoxCenaod", Form("Leftpanel1$TextBoxCenaod", "abc"));
            Assert.Empty(Rows(other));
            Assert.Matches("id=\"ctl00_Leftpanel1_RangeValidator1\"[^>]*>\\*<", other.Html);
            // The range validator's asterisk must be rendered visible, not hidden by display:none.
            Assert.DoesNotMatch("id=\"ctl00_Leftpanel1_RangeValidator1\"[^>]*display:none", other.Html);
        }

        [Fact]
        public void SortingByNameAndPriceGoesAscendingThenDescending()
        {
            var shop = new Shop();
            shop.Get("Sekce.aspx?operation=1&sekce=2");
            // In the header row ctl00, link ctl01 sorts by price and link ctl00 by name, and a
            // second click on the same link reverses the order.
            shop.Post("DataGrid1$ctl00$ctl01");
            Assert.Equal(new[] { "Ovocný čaj Lesní plody 100 g 79.50", "Černý čaj Assam 100 g 99.00", "Zelený čaj Sencha 100 g 129.00" }, Rows(shop));
            shop.Post("DataGrid1$ctl00$ctl01");
            Assert.Equal(new[] { "Zelený čaj Sencha 100 g 129.00", "Černý čaj Assam 100 g 99.00", "Ovocný čaj Lesní plody 100 g 79.50" }, Rows(shop));
            shop.Post("DataGrid1$ctl00$ctl00");
            // Name order puts Černý before Ovocný, so this is not an ordinal comparison, under
            // which Č would come after Z.
            Assert.Equal(new[] { "Černý čaj Assam 100 g 99.00", "Ovocný čaj Lesní plody 100 g 79.50", "Zelený čaj Sencha 100 g 129.00" }, Rows(shop));
            shop.Post("DataGrid1$ctl00$ctl00");
            Assert.Equal("Zelený čaj Sencha 100 g 129.00", Rows(shop)[0]);
        }

        [Fact]
        public void BuyingChangesTheHeadersCountAndTotalAtOnce()
        {
            var shop = new Shop();
            shop.Get("Sekce.aspx?operation=1&sekce=2");
            shop.Post("DataGrid1$ctl01$LinkButtonKoupit");
            Assert.Equal("1", shop.Text("Header1_Label4"));
            Assert.Equal("129.00", shop.Text("Header1_Label5"));
            shop.Post("DataGrid1$ctl01$LinkButtonKoupit");
            shop.Post("DataGrid1$ctl03$LinkButtonKoupit");
            Assert.Equal("3", shop.Text("Header1_Label4"));
            // Two of row 1 at 129.00 and one of row 3 at 79.50 give 2 × 129.00 + 79.50 = 337.50
            // over three items, shown in the header of the same response as the click.
            Assert.Equal("337.50", shop.Text("Header1_Label5"));
        }

        [Fact]
        public void DetailShowsTheArticlesOwnPage()
        {
            var shop = new Shop();
            shop.Get("Sekce.aspx?operation=1&sekce=2");
            // Row ctl02 is Černý čaj Assam, article 5, and its description is checked against that
            // article's language 1 row in dbo.article.
            shop.Post("DataGrid1$ctl02$LinkButtonDetail");
            Assert.Equal("Černý čaj Assam 100 g", shop.Text("ContentPlaceHolder1_Label1"));
            Assert.Equal((string)Shop.Scalar("SELECT popis FROM dbo.article WHERE id = 5 AND language = 1"), shop.Text("ContentPlaceHolder1_Label2"));
            Assert.Equal("99.00", shop.Text("ContentPlaceHolder1_Label3"));
            // The image URL has forward slashes, since Page_Load in Detail turns backslashes into
            // slashes.
            Assert.Contains("src=\"ImagesData/a5.jpg\"", shop.Html);
        }
    }
}
