using System;

namespace ASP
{
    /// <summary>
    /// The application class behind Global.asax (its markup names another ClassName, so this name stays free).
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
        protected void Session_Start(object sender, EventArgs e)
        {
            Session["Uzivatel"] = new Eshop.App_Code.Uzivatel(Session.SessionID);
        }

        protected void Application_Error(object sender, EventArgs e)
        {
            Eshop.App_Code.Error.Log(Server.GetLastError().GetBaseException());
        }
    }
}
