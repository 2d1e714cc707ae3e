using System;
using System.Web;

namespace Eshop.App_Code
{
    public class Error
    {
        /// <summary>
        /// Writes the error to the web server's log (its standard error) and keeps its message for
        /// the visitor's error page.
        /// </summary>
        public static void Log(Exception ex)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("s") + " " + ex);
            HttpContext context = HttpContext.Current;
            if (context != null && context.Session != null && context.Session["Uzivatel"] != null)
            {
                ((Uzivatel)context.Session["Uzivatel"]).application.errmsg = ex.Message;
            }
        }
    }
}
