/*
 * Shows a contact form whose labels and button caption are fetched by text id in the session
 * user's language. On submit it sends the typed subject and body as an e-mail through the SMTP
 * server and credentials held by the session user's application object. Texts are reloaded on
 * every request, postbacks included, before the click handler runs.
 */
namespace Eshop.components {
	using System;
	using System.Web.UI;
	using System.Security;
	using Eshop.App_Code;
	using System.Data.SqlClient;
	
	public partial class napistenam : System.Web.UI.UserControl {
		protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		protected System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
		protected System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
		protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Button Button1;

		protected void Page_Load(object sender, System.EventArgs e) {
		    // Each request opens its own connection from the session user's db object, and the
		    // using block disposes it after the four lookups.
		    using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
		    {
    		    try {
    				this.sqlDataAdapter1.SelectCommand.Connection = conn;
    				// The select command is the empty one built in InitializeComponent, so its
    				// connection, type and text are set here before any parameters are added.
    				sqlDataAdapter1.SelectCommand.Parameters.Clear();
    				sqlDataAdapter1.SelectCommand.CommandType = System.Data.CommandType.Text;
    				sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@id",144);
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
    				// ExecuteScalar returns the text for id 144; any failure, including a null
    				// result, jumps to the catch and leaves the later captions unset.
    				Label1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
    				
    				// Parameters are cleared and re-added for each lookup, and only @id changes
    				// across the four lookups: 144, 145, 146 and 147.
    				sqlDataAdapter1.SelectCommand.Parameters.Clear();
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@id",145);
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
    				Label2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

    				sqlDataAdapter1.SelectCommand.Parameters.Clear();
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@id",146);
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
    				Label3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

    				sqlDataAdapter1.SelectCommand.Parameters.Clear();
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@id",147);
    				sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
    				Button1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
    		    	
    		    	
    			}
    			catch (Exception ex){
    				// Lookup errors are logged and swallowed so the form still renders.
    				Eshop.App_Code.Error.Log(ex);
    			}
    		}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent has to run before base.OnInit so that sqlDataAdapter1 and its
		/// commands exist when Page_Load uses them.
		/// </summary>
		protected override void OnInit(EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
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

		protected void Button1_Click(object sender, System.EventArgs e)
		{
			// The visitor's typed address becomes the sender, and the shop's configured emailfrom
			// becomes the recipient, so a reply goes to the visitor. A malformed address makes the
			// MailMessage constructor throw; the catch below marks the address box.
			try{
				System.Net.Mail.MailMessage Msg = new System.Net.Mail.MailMessage(TextBox3.Text, ((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailfrom); 
				Msg.Subject = TextBox1.Text; 
				Msg.Body = TextBox2.Text; 
				// The SMTP host and credentials come from the session user's application object,
				// not from configuration read in this control.
				System.Net.Mail.SmtpClient mailClient = new System.Net.Mail.SmtpClient(((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailserver);
				mailClient.Credentials = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.SMTPCredentials;   
				mailClient.Send(Msg);
				// The transfer to the thank-you message happens only after Send returns. Only
				// HttpException and a malformed address are caught here; other mail errors
				// propagate.
				Server.Transfer("Msg.aspx?msg=Dotaz byla odeslán, děkujeme za Váš zájem.");
			}
			catch (System.Web.HttpException ex){
				Eshop.App_Code.Error.Log(ex);
			}
			catch (System.FormatException ex){
				Eshop.App_Code.Error.Log(ex);
				// Setting IsValid to false on the validator makes the page report the address box
				// as invalid instead of moving to the thank-you page.
				RequiredFieldValidator1.IsValid = false;
			}
		}
	}
}
