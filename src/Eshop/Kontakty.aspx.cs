/*
 * Shows the contact text for the visitor's language. Each load reads the body column of the
 * kontakt row whose language matches the session's Uzivatel object and puts it in Label2, logging
 * any database failure.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Eshop
{
    public class WebFormKontakty : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label2;
        protected Eshop.components.napistenam Napistenam1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The session must already hold a Uzivatel object. This cast and the Open call run
            // outside the try, so if the object is missing the request fails instead of the error
            // being logged.
            using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try
                {
                    System.Data.SqlClient.SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = new SqlCommand();
                    da.SelectCommand.Parameters.Clear();
                    da.SelectCommand.Connection = conn;
                    da.SelectCommand.CommandText = "SELECT body FROM kontakt WHERE (language = @language)";
                    da.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    // ExecuteScalar returns null when no kontakt row has this language, and
                    // ToString then throws. The catch logs it and Label2 keeps its markup text.
                    Label2.Text = da.SelectCommand.ExecuteScalar().ToString();
                }
                catch (Exception ex)
                {
                    Eshop.App_Code.Error.Log(ex);
                }
            }
        }
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

		}
		#endregion
	}
}
