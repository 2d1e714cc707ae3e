/*
 * Shows an error message in Label1. Page_Load takes it from the errmsg held on the session's
 * Uzivatel object when that entry exists, and otherwise from the errmsg query-string value.
 */
namespace Eshop
{
    public class WebFormError : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// The as cast yields null when the context profile is not a DefaultProfile.
        /// </summary>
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

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The Uzivatel session entry decides where the text comes from, not whether errmsg is
            // present in the URL.
            if (Session["Uzivatel"] != null)
            {
                this.Label1.Text = ((Eshop.App_Code.Uzivatel)Session["Uzivatel"]).application.errmsg.ToString();
            }
            else
            {
                // HtmlEncode stops markup passed in the URL from being rendered as HTML inside the
                // label.
                this.Label1.Text = Server.HtmlEncode(System.Convert.ToString(Request.QueryString.Get("errmsg")));
            }
        }

        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            // InitializeComponent runs before the base OnInit, so any wiring it adds exists before
            // Load events fire.
            base.OnInit(e);
        }
		
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        private void InitializeComponent()
        {
        }

    }
}
