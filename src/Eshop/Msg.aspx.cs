/*
 * Shows one message chosen by query string. A numeric idmsg is looked up through func_get_text in
 * the session's language; if idmsg is absent, the msg value is shown HTML-encoded.
 * ObjednatsRegistraci redirects here with idmsg=64 after an order is placed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Eshop
{
	public class WebFormMsg : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		protected System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
		protected System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
		protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // idmsg wins whenever it is present; msg is read only when idmsg is missing.
            if (Request.QueryString["idmsg"] != null)
            {
                using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
                {
                    try 
                    {
                        // sqlDataAdapter1 and its SelectCommand are created in InitializeComponent
                        // during OnInit, so they already exist when Page_Load runs.
                        sqlDataAdapter1.SelectCommand.Connection = conn;	
                        sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                        sqlDataAdapter1.SelectCommand.Parameters.Clear();
                        // int.Parse throws on a non-numeric idmsg such as "abc". The catch logs it
                        // and Label2 keeps its markup text.
                        sqlDataAdapter1.SelectCommand.Parameters.Add("@id", int.Parse(Request.QueryString["idmsg"]));
                        sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                        sqlDataAdapter1.SelectCommand.CommandType = CommandType.Text;
                        Label2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    }
                    catch (Exception ex)
                    {
                        Eshop.App_Code.Error.Log(ex);
                    }
                }
            }
            else
            {
                // HtmlEncode makes the query-string text render as literal characters, so a value
                // containing <b> shows the angle brackets instead of becoming markup.
                Label2.Text = Server.HtmlEncode(Convert.ToString(Request.QueryString["msg"]));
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
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
			// 
			// sqlDataAdapter1
			// 
			this.sqlDataAdapter1.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlDataAdapter1.InsertCommand = this.sqlInsertCommand1;
			this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
			this.sqlDataAdapter1.UpdateCommand = this.sqlUpdateCommand1;

		}
		#endregion


        }
}
