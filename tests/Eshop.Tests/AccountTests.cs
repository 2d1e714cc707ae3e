/*
 * Drives the account pages through Shop sessions and checks both the rendered HTML and the users
 * and orders rows read back with Shop.Scalar. Register and SignIn each GET WebFormRegistrace.aspx
 * before posting, and Registration supplies one complete form so that each test changes only the
 * field it is about. Rows are told apart by NewLogin. The fixed accounts vip and admin, whose
 * passwords equal their names, are only signed into, and their profiles are never changed.
 */
using System.Collections.Generic;
using Xunit;

namespace Eshop.Tests
{
    /// <summary>Registration, sign-in, profile, deleting the account and signing out (WebFormRegistrace.aspx).</summary>
    public class AccountTests
    {
        /// <summary>A login name no earlier run has used.</summary>
        public static string NewLogin() => "novak" + System.Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// The expected row in the registration test shows where the values land: TextBox4 in
        /// titul, TextBox5 in firstname, TextBox10 in lastname, TextBox8 in psc, TextBox12 in
        /// mesto, the first drop-down's "2" in stat and the second's "3" in fastat.
        /// </summary>
        public static Dictionary<string, string> Registration(string login) => new Dictionary<string, string>
        {
            ["TextBox3"] = login, ["TextBox2"] = "tajne", ["TextBox1"] = "tajne", ["TextBox4"] = "Bc.", ["TextBox5"] = "Jan",
            ["TextBox10"] = "Novák", ["TextBox6"] = "Novák s.r.o.", ["TextBox7"] = "Dlouhá", ["TextBox11"] = "12", ["TextBox8"] = "11000",
            ["TextBox12"] = "Praha", ["TextBox9"] = "777123456", ["TextBox13"] = "jan@novak.test", ["TextBox14"] = "Fakturace a.s.",
            ["TextBox15"] = "Krátká", ["TextBox18"] = "34", ["TextBox16"] = "60200", ["TextBox19"] = "Brno", ["TextBox17"] = "12345678",
            ["TextBox20"] = "CZ12345678", ["ContentPlaceHolder1$DropDownList1"] = "2", ["ContentPlaceHolder1$DropDownList2"] = "3",
        };

        /// <summary>
        /// This asserts nothing, so a wrong password still returns a Shop, which is then simply not
        /// signed in.
        /// </summary>
        public static Shop SignIn(string login, string password)
        {
            var shop = new Shop();
            shop.Get("WebFormRegistrace.aspx");
            shop.Post("Button3", new Dictionary<string, string> { ["TextBox3"] = login, ["TextBox2"] = password });
            return shop;
        }

        /// <summary>Registers a new customer through the page and gives their login name.</summary>
        static string Register(Shop shop)
        {
            string login = NewLogin();
            shop.Get("WebFormRegistrace.aspx");
            shop.Post("Button1", Registration(login));
            return login;
        }

        static long Users(string login) => (long)Shop.Scalar("SELECT count(*) FROM dbo.users WHERE loginname = @login", ("login", login));

        [Fact]
        public void RegisteringStoresWhatWasTypedAndShowsTheRegisteredMessage()
        {
            var shop = new Shop();
            string login = Register(shop);
            // The message is compared with language 1's text 65 from dbo.texty rather than with a
            // literal, so it follows whatever that row holds.
            Assert.Equal((string)Shop.Scalar("SELECT text FROM dbo.texty WHERE id = 65 AND language = 1"), shop.Text("ContentPlaceHolder1_Label2"));
            // typ comes back as 0 although the form has no field for it.
            Assert.Equal("Bc.|Jan|Novák|Dlouhá|12|Praha|11000|2|Krátká|34|Brno|60200|3|777123456|jan@novak.test|0",
                Shop.Scalar("SELECT concat_ws('|', titul, firstname, lastname, ulice, cp, mesto, psc, stat, faulice, facp, famesto, fapsc, fastat, tel, email, typ) FROM dbo.users WHERE loginname = @login", ("login", login)));
            Assert.DoesNotContain("tajne", (string)Shop.Scalar("SELECT pwd FROM dbo.users WHERE loginname = @login", ("login", login)));
        }

        [Fact]
        public void ARequiredFieldLeftEmptyOrAValueTheDatabaseRefusesStoresNothing()
        {
            var shop = new Shop();
            shop.Get("WebFormRegistrace.aspx");
            string login = NewLogin();
            var form = Registration(login);
            form["TextBox5"] = "";
            shop.Post("Button1", form);
            Assert.Equal(0, Users(login));
            Assert.Matches("id=\"ctl00_ContentPlaceHolder1_RequiredFieldValidator4\" style=\"color:Red;\">\\*<", shop.Html);
            // A postcode too long for its column ends on the error page.
            form["TextBox5"] = "Jan";
            // The same login is reused, so the count must still be 0 after this second try. Here
            // the database refuses the value, not a validator, and the error page's own Label2 has
            // no ContentPlaceHolder prefix.
            form["TextBox8"] = "110 00 Praha 1, Česká republika";
            shop.Post("Button1", form);
            Assert.Equal(0, Users(login));
            Assert.Equal("Chyba / Error", shop.Text("Label2"));
        }

        [Fact]
        public void SigningInGreetsTheCustomerAndKeepsTheBasket()
        {
            // Open orders of iduser 2 are counted before and after, so rows left by other runs
            // don't matter. The basket bought anonymously must become exactly one more such order
            // once vip signs in.
            long open = (long)Shop.Scalar("SELECT count(*) FROM dbo.orders WHERE state = 1 AND iduser = 2");
            var shop = new Shop();
            shop.Get("Sekce.aspx?operation=1&sekce=2");
            shop.Post("DataGrid1$ctl01$LinkButtonKoupit");
            shop.Get("WebFormRegistrace.aspx");
            shop.Post("Button3", new Dictionary<string, string> { ["TextBox3"] = "vip", ["TextBox2"] = "vip" });
            Assert.Equal("Jana Nováková", shop.Text("Header1_Label6"));
            Assert.Contains("Header1$LinkButton1", shop.Html);
            Assert.Equal("1", shop.Text("Header1_Label4"));
            Assert.Equal(open + 1, Shop.Scalar("SELECT count(*) FROM dbo.orders WHERE state = 1 AND iduser = 2"));
        }

        [Fact]
        public void AWrongPasswordSignsNobodyIn()
        {
            var shop = SignIn("vip", "spatne");
            // A single space, not an empty string, is what Label6 shows to a visitor who isn't
            // signed in.
            Assert.Equal(" ", shop.Text("Header1_Label6"));
            Assert.DoesNotContain("Header1$LinkButton1", shop.Html);
        }

        [Fact]
        public void TheRegistrationPageShowsAndSavesTheSignedInCustomersProfile()
        {
            var shop = new Shop();
            string login = Register(shop);
            shop = SignIn(login, "tajne");
            shop.Get("WebFormRegistrace.aspx");
            foreach (var field in Registration(login))
            {
                // The two password boxes are skipped, since their values are not expected back in
                // the page.
                if (field.Key.StartsWith("TextBox") && field.Key != "TextBox1" && field.Key != "TextBox2")
                    Assert.Equal(field.Value, shop.Value(field.Key));
            }
            // Saving the profile changes the customer's own row and adds nobody.
            shop.Post("Button1", new Dictionary<string, string> { ["TextBox2"] = "tajne", ["TextBox1"] = "tajne", ["TextBox12"] = "Ostrava" });
            Assert.Equal(1, Users(login));
            Assert.Equal("Ostrava", Shop.Scalar("SELECT mesto FROM dbo.users WHERE loginname = @login", ("login", login)));
        }

        [Fact]
        public void DeletingTheAccountRemovesItsRowAndSigningInFails()
        {
            var shop = new Shop();
            string login = Register(shop);
            shop = SignIn(login, "tajne");
            shop.Get("WebFormRegistrace.aspx");
            // Saving with CheckBox1 ticked must remove the row, with both password boxes sent as
            // in a profile save.
            shop.Post("Button1", new Dictionary<string, string> { ["TextBox2"] = "tajne", ["TextBox1"] = "tajne", ["CheckBox1"] = "on" });
            Assert.Equal(0, Users(login));
            Assert.DoesNotContain("Header1$LinkButton1", SignIn(login, "tajne").Html);
        }

        [Fact]
        public void SigningOutMakesANewVisitor()
        {
            var shop = SignIn("vip", "vip");
            shop.Post("Header1$LinkButton1");
            Assert.Equal(" ", shop.Text("Header1_Label6"));
            Assert.DoesNotContain("Header1$LinkButton1", shop.Html);
        }

        [Fact]
        public void OnlyTheAdministratorSeesTheAdministrationLinks()
        {
            var admin = SignIn("admin", "admin");
            Assert.Equal("Administrace", admin.Text("Header1_Hyperlink9"));
            Assert.Equal("Administrace", admin.Text("Footer1_Hyperlink8"));
            var atCheckout = new Shop();
            // The checkout page signs in through TextBox1 and TextBox2 rather than TextBox3 and
            // TextBox2, and must show the same header link.
            atCheckout.Get("ObjednatsRegistraci.aspx");
            atCheckout.Post("Button1", new Dictionary<string, string> { ["TextBox1"] = "admin", ["TextBox2"] = "admin" });
            Assert.Equal("Administrace", atCheckout.Text("Header1_Hyperlink9"));
            var customer = SignIn("vip", "vip");
            Assert.DoesNotContain("Header1_Hyperlink9", customer.Html);
            Assert.DoesNotContain("Footer1_Hyperlink8", customer.Html);
        }
    }
}
