/*
 * Stands in for a browser, one instance per shopper with its own cookies. `Get` loads a page.
 * `Post` rebuilds the current page's form from its inputs, selects and textareas, applies the
 * test's changes, and marks the clicked control the way a browser or `__doPostBack` would. `Read`
 * keeps the last response in `Html` and `Url`, so `Name`, `Text`, `Value` and the next `Post` all
 * work on the page loaded last. Static helpers query the database and diff the mail directory. All
 * tests share both, so parallel runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eshop.Tests
{
    /// <summary>
    /// A shopper with a browser of their own (a cookie jar): gets pages and posts their forms back
    /// as a browser would, with the form's own fields and the ones the shopper changes.
    /// </summary>
    public class Shop
    {
        public static readonly string Address = Environment.GetEnvironmentVariable("SHOP_URL") ?? "http://127.0.0.1:8080/Eshop/";
        /// <summary>
        /// A maildir `new` folder, five levels up from the test binaries, where each delivered mail
        /// is one file.
        /// </summary>
        public static readonly string MailDir = Path.Combine(AppContext.BaseDirectory, "../../../../../.run/mail/new");

        /// <summary>
        /// The handler's cookie container carries the ASP.NET session between requests, and
        /// `HttpClient` follows redirects by default.
        /// </summary>
        readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        public string Html = "";
        public Uri Url;

        public string Get(string path)
        {
            Url = new Uri(new Uri(Address), path);
            return Read(http.GetAsync(Url).Result);
        }

        /// <summary>Posts the page's form: the control named by <paramref name="name"/> is clicked
        /// (a button, an image button, or a control that posts back through __doPostBack).</summary>
        public string Post(string name, Dictionary<string, string> fields = null)
        {
            var form = Fields();
            // A null value removes the field, which is how a test unchecks a box or deselects a
            // radio the page had checked.
            foreach (var kv in fields ?? new Dictionary<string, string>())
            {
                if (kv.Value == null) form.Remove(Name(kv.Key)); else form[Name(kv.Key)] = kv.Value;
            }
            string target = Name(name);
            // An image button posts click coordinates as `name.x` and `name.y` instead of a value.
            if (Regex.IsMatch(Html, "type=\"image\"[^>]*name=\"" + Regex.Escape(target) + "\"|name=\"" + Regex.Escape(target) + "\"[^>]*type=\"image\""))
            {
                form[target + ".x"] = "1";
                form[target + ".y"] = "1";
            }
            else if (Regex.IsMatch(Html, "<input[^>]*type=\"submit\"[^>]*name=\"" + Regex.Escape(target) + "\""))
            {
                // A submit button posts its own name with its rendered `value`. `Fields` left it
                // out, so only the clicked button is sent.
                form[target] = Attr(Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(target) + "\"[^>]*>").Value, "value");
            }
            else
            {
                // Anything else, such as a link or an auto-posting list, is posted as the
                // `__doPostBack` target with an empty argument.
                form["__EVENTTARGET"] = target;
                form["__EVENTARGUMENT"] = "";
            }
            // The form's `action` is relative and entity-encoded, so it is decoded and resolved
            // against the current page's URL.
            string action = WebUtility.HtmlDecode(Attr(Regex.Match(Html, "<form[^>]*>").Value, "action"));
            Url = new Uri(Url, action);
            return Read(http.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>The rendered name of the control whose id ends with <paramref name="id"/>,
        /// such as "TextBox3" or "Leftpanel1$TBSearch".</summary>
        public string Name(string id)
        {
            // Names beginning with `__`, such as `__EVENTTARGET`, are posted unchanged.
            if (id.StartsWith("__")) return id;
            var m = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
            // Controls without a `name`, such as link buttons, are found through their
            // `__doPostBack` call. The call may appear with entity-encoded or plain quotes, and
            // each alternative has its own group.
            if (!m.Success) m = Regex.Match(Html, "__doPostBack\\(&#39;([^&]*\\$" + Regex.Escape(id) + ")&#39;|__doPostBack\\('([^']*\\$" + Regex.Escape(id) + ")'");
            Assert.True(m.Success, "no control " + id + " on " + Url);
            // Takes whichever capture group matched. For example, `TextBox3` resolves to a name
            // like `ctl00$ContentPlaceHolder1$TextBox3`.
            return m.Groups.Cast<Group>().Skip(1).First(g => g.Success).Value;
        }

        /// <summary>The text of the element whose id ends with <paramref name="id"/>.</summary>
        public string Text(string id)
        {
            // The id may carry any prefix ending in `_`. The text runs up to the first closing tag
            // of any element, so nested markup cuts it short.
            var m = Regex.Match(Html, "id=\"([^\"]*_)?" + Regex.Escape(id) + "\"[^>]*>(.*?)</", RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[2].Value) : null;
        }

        public string Value(string id)
        {
            var m = Regex.Match(Html, "<input[^>]*id=\"([^\"]*_)?" + Regex.Escape(id) + "\"[^>]*>");
            // Returns null when no such input exists, and an empty string when the input has no
            // `value`.
            return m.Success ? WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "") : null;
        }

        Dictionary<string, string> Fields()
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
                if (name == null || type == "submit" || type == "image") continue;
                // Unchecked boxes and radios are not posted, as in a browser. A checked box
                // without a value posts `on`.
                if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
                form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var option = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*>");
                // A select with no `selected` option posts its first option, as a browser would.
                if (!option.Success) option = Regex.Match(m.Groups[2].Value, "<option[^>]*>");
                if (option.Success) form[m.Groups[1].Value] = WebUtility.HtmlDecode(Attr(option.Value, "value"));
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return form;
        }

        static string Attr(string tag, string name)
        {
            var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        string Read(HttpResponseMessage response)
        {
            // After redirects the request URI is the final page's address, which is why tests can
            // find `WebFormError.aspx` in `Url`.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            // `Html` is stored before this check, so after a failure it still holds the error
            // response.
            Assert.True(response.IsSuccessStatusCode, Url + " answered " + (int)response.StatusCode);
            return Html;
        }

        public static NpgsqlConnection Db()
        {
            var conn = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=eshop;Username=eshop;Password=eshop");
            conn.Open();
            return conn;
        }

        public static object Scalar(string sql, params (string, object)[] parameters)
        {
            // Opens a new connection for every query and disposes it afterwards. `ExecuteScalar`
            // returns the first column of the first row, or null when there are no rows.
            using var conn = Db();
            using var cmd = new NpgsqlCommand(sql, conn);
            foreach (var (name, value) in parameters) cmd.Parameters.AddWithValue(name, value);
            return cmd.ExecuteScalar();
        }

        /// <summary>The mails in the shop's mailbox now.</summary>
        public static string[] Mailbox() => Directory.GetFiles(MailDir);

        /// <summary>The mails that reached the shop's mailbox since it held <paramref name="before"/>.</summary>
        public static List<string> NewMails(string[] before)
        {
            // Gives the shop time to deliver mail before the folder is listed again. Files are
            // compared by path, so any file that was not in `before` counts as new.
            System.Threading.Thread.Sleep(500);
            return Mailbox().Except(before).Select(File.ReadAllText).ToList();
        }
    }
}
