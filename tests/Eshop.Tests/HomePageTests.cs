/*
 * Checks the home page for a fresh visitor, the same page after switching to language 2, and the
 * page seen by a signed-in account. `AssertHomePageIn` compares the header, left panel,
 * best-seller and footer labels with rows of `texty` for the given language, so one helper serves
 * both languages.
 */
using System.Collections.Generic;
using Xunit;

namespace Eshop.Tests
{
    /// <summary>The home page with its header, left panel, best sellers and footer, in both languages.</summary>
    public class HomePageTests
    {
        static string Text(int id, int language) =>
            (string)Shop.Scalar("SELECT text FROM dbo.texty WHERE id = @id AND language = @language", ("id", id), ("language", language));

        static void AssertHomePageIn(Shop shop, int language)
        {
            // Each label is matched to a fixed `texty` id in the requested language.
            Assert.Equal(Text(1, language), shop.Text("Header1_HyperLink1"));
            Assert.Equal(Text(10, language), shop.Text("Header1_HyperLink7"));
            Assert.Equal(Text(8, language), shop.Text("Header1_Label2"));
            Assert.Equal(Text(25, language), shop.Text("Leftpanel1_Label1"));
            Assert.Equal(Text(23, language), shop.Text("Nejprovanejsizbozi1_Label1"));
            Assert.Equal(Text(12, language), shop.Text("Footer1_Label2"));
            // The page source is decoded first because the option text may be written with HTML
            // entities.
            Assert.Contains(">" + Text(501, language) + "</option>", System.Net.WebUtility.HtmlDecode(shop.Html));
        }

        [Fact]
        public void HomePageShowsHeaderEmptyBasketSectionsBestSellersAdsAndFooter()
        {
            var shop = new Shop();
            shop.Get("Default.aspx");
            AssertHomePageIn(shop, 1);
            // A fresh session shows 0 in both header counters.
            Assert.Equal("0", shop.Text("Header1_Label4"));
            Assert.Equal("0", shop.Text("Header1_Label5"));
            Assert.Contains("value=\"-1\">Vše</option>", shop.Html);
            // The best seller of the orders sent, with its price.
            Assert.Matches("<td>Espresso Brazílie Santos 250 g</td><td>189.00</td>", shop.Html);
            Assert.Contains((string)Shop.Scalar("SELECT obsah FROM dbo.inzerce_textova ORDER BY id LIMIT 1"), shop.Html);
            // `Header1_LinkButton1` is expected not to be rendered for a visitor who has not
            // signed in.
            Assert.DoesNotContain("Header1_LinkButton1", shop.Html);
        }

        [Fact]
        public void SwitchingTheLanguageRendersThePageInEnglish()
        {
            var shop = new Shop();
            shop.Get("Default.aspx");
            // Selecting 2 in the language list posts back through `__doPostBack`, so `Post` sends
            // it as `__EVENTTARGET`.
            shop.Post("Header1$DropDownList1", new Dictionary<string, string> { ["Header1$DropDownList1"] = "2" });
            AssertHomePageIn(shop, 2);
            Assert.Contains("<td>Espresso Brazil Santos 250 g</td>", shop.Html);
        }

        [Fact]
        public void ASignedInVipCustomerSeesTheVipPriceBesideTheOrdinaryOne()
        {
            // `AccountTests.SignIn` returns a `Shop` session signed in as `vip`.
            var shop = AccountTests.SignIn("vip", "vip");
            shop.Get("Default.aspx");
            // For this account the row shows 169.00 and then the ordinary 189.00 struck through.
            Assert.Contains("<td>Espresso Brazílie Santos 250 g</td><td>169.00</td><td><s>189.00</s></td>", shop.Html);
        }
    }
}
