/*
 * Main layout holding the header, left panel, content area, best-seller and banner controls and
 * the footer. Page_Load does nothing, so each user control loads its own data.
 */
using System;

public class MasterPage : System.Web.UI.MasterPage
{
    protected Eshop.components.Header Header1;
    protected Eshop.components.Leftpanel Leftpanel1;
    protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    protected Eshop.components.nejprovanejsizbozi Nejprovanejsizbozi1;
    protected Eshop.components.banner1 Banner11;
    protected Eshop.components.Footer Footer1;
    protected System.Web.UI.HtmlControls.HtmlForm Form2;

    /// <summary>
    /// Left empty; the panel and footer fill themselves in their own Page_Load handlers.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return this.Context.Profile as System.Web.Profile.DefaultProfile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance as ASP.global_asax;
        }
    }
}
