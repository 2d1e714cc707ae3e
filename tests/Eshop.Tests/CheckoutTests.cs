/*
 * Drives the checkout pages through `Shop` sessions and checks the result in the `orders` table,
 * on the pages and in the mail directory. `WithBasket` fills a basket first, and `LastOrder` reads
 * the newest order row as one '|'-joined string. Each test snapshots the mailbox before the step
 * that sends mail and then asks for only the newer files. The tests rely on state left by earlier
 * steps in the same database, so the order of steps within a test matters.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Eshop.Tests
{
    /// <summary>Sending the basket as an order, with an account (ObjednatsRegistraci.aspx) and without one
    /// (WebFormObjednatbezRegistrace.aspx), and the error page where that fails.</summary>
    public class CheckoutTests
    {
        /// <summary>
        /// Form values for the order without an account, keyed by control id and resolved by
        /// `Shop.Name` on the current page. The order row must show every field again:
        /// `DropDownList1` and `DropDownList2` come back as `stat` and `fastat`, and these radio
        /// buttons come back as `typdoruceni` 0 and `zpusobplatby` 3.
        /// </summary>
        static readonly Dictionary<string, string> Delivery = new Dictionary<string, string>
        {
            ["TextBox1"] = "Ing.", ["TextBox2"] = "Petr", ["TextBox7"] = "Host", ["TextBox3"] = "Host s.r.o.", ["TextBox4"] = "Nádražní",
            ["TextBox8"] = "7", ["TextBox5"] = "10000", ["TextBox9"] = "Praha", ["TextBox6"] = "606000000", ["TextBox10"] = "petr@host.test",
            ["TextBox11"] = "Fakturace", ["TextBox12"] = "Polní", ["TextBox15"] = "9", ["TextBox13"] = "30100", ["TextBox16"] = "Plzeň",
            ["TextBox14"] = "11122233", ["TextBox17"] = "CZ11122233",
            ["ContentPlaceHolder1$DropDownList1"] = "3", ["ContentPlaceHolder1$DropDownList2"] = "4",
            ["ContentPlaceHolder1$doruceni"] = "RadioButton2", ["ContentPlaceHolder1$platba"] = "RadioButton5",
        };

        /// <summary>A shopper with <paramref name="pieces"/> of the first article of a section in the basket.</summary>
        static Shop WithBasket(int section, int pieces)
        {
            var shop = new Shop();
            // Each buy post answers with the same listing, so the loop can post the first row's
            // link again from the new page. Two passes leave 2 pieces in the basket.
            shop.Get("Sekce.aspx?operation=1&sekce=" + section);
            for (int i = 0; i < pieces; i++) shop.Post("DataGrid1$ctl01$LinkButtonKoupit");
            return shop;
        }

        /// <summary>
        /// PostgreSQL `concat_ws` skips NULL arguments, so a NULL column drops out of the string
        /// instead of leaving an empty slot between separators.
        /// </summary>
        static object LastOrder(string columns) => Shop.Scalar("SELECT concat_ws('|', " + columns + ") FROM dbo.orders ORDER BY id DESC LIMIT 1");

        static string Text(int id) => (string)Shop.Scalar("SELECT text FROM dbo.texty WHERE id = @id AND language = 1", ("id", id));

        /// <summary>Text <paramref name="id"/> as a mail body carries it (Base64 of UTF-8, one line for a short text).</summary>
        static string MailBody(int id) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Text(id)));

        [Fact]
        public void WithAnAccountTheOrderIsSentWithTheProfilesAddressAndMailed()
        {
            // The same customer's basket in another session stays open.
            var elsewhere = WithBasket(2, 1);
            // A second session signs in with the same account and fills a basket but never sends
            // it, so the sent order can be checked against an untouched open one.
            elsewhere.Get("ObjednatsRegistraci.aspx");
            elsewhere.Post("Button1", new Dictionary<string, string> { ["TextBox1"] = "vip", ["TextBox2"] = "vip" });
            object other = Shop.Scalar("SELECT max(id) FROM dbo.orders");
            var shop = WithBasket(3, 1);
            shop.Get("ObjednatsRegistraci.aspx");
            // Before sign-in the send button is rendered disabled. A wrong password keeps it
            // disabled and shows `Panel1`, while the right one removes the panel.
            Assert.Matches("name=\"ctl00\\$ContentPlaceHolder1\\$Button2\"[^>]*disabled", shop.Html);
            shop.Post("Button1", new Dictionary<string, string> { ["TextBox1"] = "vip", ["TextBox2"] = "spatne" });
            Assert.Matches("name=\"ctl00\\$ContentPlaceHolder1\\$Button2\"[^>]*disabled", shop.Html);
            Assert.Contains("ContentPlaceHolder1_Panel1", shop.Html);
            shop.Post("Button1", new Dictionary<string, string> { ["TextBox1"] = "vip", ["TextBox2"] = "vip" });
            Assert.DoesNotContain("ContentPlaceHolder1_Panel1", shop.Html);
            var before = Shop.Mailbox();
            shop.Post("Button2", new Dictionary<string, string> { ["ContentPlaceHolder1$doruceni"] = "RadioButton2", ["ContentPlaceHolder1$platba"] = "RadioButton5" });
            Assert.Equal(Text(64), shop.Text("ContentPlaceHolder1_Label2"));
            Assert.Equal("2|2|0|3|Jana|Nováková|Masarykova|12|Brno|60200|jana.novakova@example.cz", LastOrder("iduser, state, typdoruceni, zpusobplatby, userfirstname, userlastname, ulice, cp, mesto, psc, email"));
            Assert.Equal(1, Shop.Scalar("SELECT state FROM dbo.orders WHERE id = @id", ("id", other)));
            // The subject and body in the mail headers are RFC 2047 Q-encoded with `=20` for
            // spaces, so the match uses that encoded form.
            string mail = Assert.Single(Shop.NewMails(before), m => m.Contains("Subject: =?utf-8?Q?Objednavka=20c.:") && m.Contains("ID:=202=20,=20jmeno=20:=20Jana=20Nov=C3=A1kov=C3=A1"));
            Assert.Contains(MailBody(3000), mail);
        }

        [Fact]
        public void WithAnEmptyBasketNoOrderIsSentAndTheErrorPageSaysWhy()
        {
            var before = Shop.Mailbox();
            var shop = new Shop();
            shop.Get("ObjednatsRegistraci.aspx");
            shop.Post("Button1", new Dictionary<string, string> { ["TextBox1"] = "vip", ["TextBox2"] = "vip" });
            // With nothing in the basket, sending redirects to the error page. The page shows the
            // exception message, and `shop.Url` holds the URL after the redirect.
            shop.Post("Button2");
            Assert.Contains("WebFormError.aspx", shop.Url.ToString());
            Assert.Equal("Object reference not set to an instance of an object", shop.Text("Label1"));
            shop = new Shop();
            shop.Get("WebFormObjednatbezRegistrace.aspx");
            shop.Post("Button1", Delivery);
            Assert.Contains("WebFormError.aspx", shop.Url.ToString());
            // Neither path may have written any mail.
            Assert.Empty(Shop.NewMails(before));
        }

        [Fact]
        public void WithoutAnAccountTheOrderIsSentWithWhatWasTypedMailedAndTheBasketEmptied()
        {
            var shop = WithBasket(2, 2);
            shop.Get("WebFormObjednatbezRegistrace.aspx");
            var before = Shop.Mailbox();
            shop.Post("Button1", Delivery);
            Assert.Equal(Text(64), shop.Text("ContentPlaceHolder1_Label2"));
            // The header count drops to 0 once the basket has been sent.
            Assert.Equal("0", shop.Text("Header1_Label4"));
            Assert.Equal("2|0|3|Ing.|Petr|Host|Host s.r.o.|Nádražní|7|Praha|10000|3|606000000|petr@host.test|Fakturace|Polní|9|Plzeň|30100|4|11122233|CZ11122233",
                LastOrder("state, typdoruceni, zpusobplatby, titul, userfirstname, userlastname, firma, ulice, cp, mesto, psc, stat, tel, email, fafirma, faulice, facp, famesto, fapsc, fastat, faico, fadic"));
            Assert.Contains(Shop.NewMails(before), m => m.Contains("jmeno : Petr Host"));
        }

        [Fact]
        public void WithoutAnAccountARequiredFieldLeftEmptyIsRefusedAndTheBasketStaysOpen()
        {
            var shop = WithBasket(2, 1);
            shop.Get("WebFormObjednatbezRegistrace.aspx");
            // Copies the shared form and blanks only `TextBox9`, whose value `Praha` appears as
            // `mesto` in the order.
            var form = new Dictionary<string, string>(Delivery) { ["TextBox9"] = "" };
            shop.Post("Button1", form);
            // The validator is rendered visible, and the basket keeps its one piece with the order
            // still in state 1.
            Assert.Matches("id=\"ctl00_ContentPlaceHolder1_RequiredFieldValidator4\" style=\"color:Red;\">\\*<", shop.Html);
            Assert.Equal("1", shop.Text("Header1_Label4"));
            Assert.Equal("1", LastOrder("state"));
        }

        [Fact]
        public void TheLostPasswordLinkLeadsToItsPage()
        {
            var shop = new Shop();
            shop.Get("ObjednatsRegistraci.aspx");
            // `LinkButton1` posts back through `__doPostBack`, so `Post` sends it as
            // `__EVENTTARGET`.
            shop.Post("LinkButton1");
            Assert.Contains("Lost password", shop.Html);
        }

        [Fact]
        public void ASentOrdersArticlesCountInTheBestSellers()
        {
            // Seven pieces of one order are enough for the test to expect this article in the
            // first row of the best-seller grid.
            var shop = WithBasket(3, 7);
            shop.Get("WebFormObjednatbezRegistrace.aspx");
            shop.Post("Button1", Delivery);
            shop.Get("Default.aspx");
            Assert.Matches("id=\"ctl00_Nejprovanejsizbozi1_DataGrid1\"[^>]*>\\s*<tr>\\s*<td>Ruční mlýnek na kávu</td>", shop.Html);
        }
    }
}
