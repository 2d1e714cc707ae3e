using System.Configuration;
using System.Net;

namespace Eshop.App_Code
{
    /// <summary>
    /// The shop's mail settings from web.config, and the last error the visitor met.
    /// </summary>
    public class Aplikace
    {
        public string emailfrom = ConfigurationManager.AppSettings["emailfrom"];
        public string emailserver = ConfigurationManager.AppSettings["emailserver"];
        public NetworkCredential SMTPCredentials = new NetworkCredential(ConfigurationManager.AppSettings["SMTPUser"], ConfigurationManager.AppSettings["SMTPPassword"]);
        public string errmsg = "";
    }
}
