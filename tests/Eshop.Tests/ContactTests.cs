/*
 * Checks the contact page: its text per language, the message form sent to the shop's mailbox, and
 * what happens when the sender address is empty or malformed. It also checks `Msg.aspx` with a
 * text id or a literal text. Most tests post through `Shop`. The empty-address case needs a real
 * headless Chromium, because that refusal happens in the browser before any request reaches the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Xunit;

namespace Eshop.Tests
{
    /// <summary>The contact page and its form (Kontakty.aspx) and messages (Msg.aspx).</summary>
    public class ContactTests
    {
        /// <summary>
        /// The stored contact body for a language, which the page is expected to contain verbatim.
        /// </summary>
        static string Contact(int language) => (string)Shop.Scalar("SELECT body FROM dbo.kontakt WHERE language = @language", ("language", language));

        /// <summary>
        /// The three fields of the `Napistenam1` user control: sender address, subject and message
        /// text, in that order.
        /// </summary>
        static Dictionary<string, string> Message(string address) => new Dictionary<string, string>
        {
            ["Napistenam1$TextBox3"] = address, ["Napistenam1$TextBox1"] = "Dotaz na kavu", ["Napistenam1$TextBox2"] = "Mate zrnkovou kavu?",
        };

        [Fact]
        public void TheContactPageShowsTheContactTextOfTheVisitorsLanguage()
        {
            var shop = new Shop();
            shop.Get("Kontakty.aspx");
            Assert.Contains(Contact(1), shop.Html);
        }

        [Fact]
        public void TheContactFormMailsTheShopFromTheShopperAndThanks()
        {
            var shop = new Shop();
            shop.Get("Kontakty.aspx");
            var before = Shop.Mailbox();
            shop.Post("Napistenam1$Button1", Message("karel@zakaznik.test"));
            Assert.Equal("Dotaz byla odeslán, děkujeme za Váš zájem.", shop.Text("ContentPlaceHolder1_Label2"));
            // The sender typed into the form becomes the mail's `From`, and `To` is the shop's own
            // address.
            string mail = Assert.Single(Shop.NewMails(before), m => m.Contains("From: karel@zakaznik.test"));
            Assert.Contains("To: obchod@eshop.test", mail);
            Assert.Contains("Subject: Dotaz na kavu", mail);
            Assert.Contains("Mate zrnkovou kavu?", mail);
        }

        [Fact]
        public void InABrowserAnEmptyAddressIsRefusedBeforeAnythingIsSent()
        {
            // Uses the system Chromium in headless mode. The flags keep the browser from making
            // background connections and from showing a first-run page.
            var options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
                "--disable-background-networking", "--disable-component-update", "--disable-sync");
            // The `using` declarations dispose the driver and the driver service when the method
            // returns, which closes the browser.
            using var service = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
            using var browser = new ChromeDriver(service, options);
            // The snapshot is taken only after the page has loaded, just before the click.
            browser.Navigate().GoToUrl(Shop.Address + "Kontakty.aspx");
            var before = Shop.Mailbox();
            browser.FindElement(By.Id("ctl00_ContentPlaceHolder1_Napistenam1_TextBox1")).SendKeys("Dotaz");
            browser.FindElement(By.Id("ctl00_ContentPlaceHolder1_Napistenam1_TextBox2")).SendKeys("Text");
            browser.FindElement(By.Id("ctl00_ContentPlaceHolder1_Napistenam1_Button1")).Click();
            // The address field is left empty, so client-side validation shows the validator and
            // stops the post. The URL stays on `Kontakty.aspx` and no mail appears.
            Assert.True(browser.FindElement(By.Id("ctl00_ContentPlaceHolder1_Napistenam1_RequiredFieldValidator1")).Displayed);
            Assert.EndsWith("Kontakty.aspx", browser.Url);
            Assert.Empty(Shop.NewMails(before));
        }

        [Fact]
        public void MsgShowsATextOfTheVisitorsLanguageOrTheGivenText()
        {
            var shop = new Shop();
            // `idmsg` picks a row of `texty` in the visitor's language, which is 1 for a fresh
            // session.
            shop.Get("Msg.aspx?idmsg=64");
            Assert.Equal((string)Shop.Scalar("SELECT text FROM dbo.texty WHERE id = 64 AND language = 1"), shop.Text("ContentPlaceHolder1_Label2"));
            // `msg` is shown as given. `EscapeDataString` percent-encodes its UTF-8 bytes so the
            // diacritics survive the query string.
            shop.Get("Msg.aspx?msg=" + Uri.EscapeDataString("Zboží bylo odesláno"));
            Assert.Equal("Zboží bylo odesláno", shop.Text("ContentPlaceHolder1_Label2"));
        }

        [Fact]
        public void AnAddressThatIsNoAddressIsMarkedTheFormKeptAndNothingSent()
        {
            var shop = new Shop();
            shop.Get("Kontakty.aspx");
            var before = Shop.Mailbox();
            // A non-empty but malformed address passes the browser-only check that `Shop` never
            // runs, so here the server itself refuses it.
            shop.Post("Napistenam1$Button1", Message("to neni adresa"));
            Assert.EndsWith("Kontakty.aspx", shop.Url.ToString());
            Assert.Matches("id=\"ctl00_ContentPlaceHolder1_Napistenam1_RequiredFieldValidator1\" style=\"color:Red;\">\\*<", shop.Html);
            // The subject typed earlier is still in the re-rendered input after the refusal.
            Assert.Equal("Dotaz na kavu", shop.Value("Napistenam1_TextBox1"));
            Assert.Empty(Shop.NewMails(before));
        }
    }
}
