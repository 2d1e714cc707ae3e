/*
 * Lets a visitor place the order for the current session's open cart, logging in first if needed.
 * Page_Load fills every caption from localized texts and, based on blnIsAuthenticated, either
 * shows the login panel or enables the order button. Button1_Click checks the login, loads the
 * user into the session's Uzivatel object, attaches the open order to that user and re-runs the
 * page. Button2_Click copies delivery, payment and the user's stored address into the open order,
 * moves it from state 1 to 2, e-mails a notice and redirects. Every query shares sqlDataAdapter1's
 * commands.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Net.Mail;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Eshop
{
    public class WebFormObjednatsRegistraci : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        /// <summary>
        /// TextBox1 holds the login name and TextBox2 the password; Button1_Click uses both for the
        /// password hash and the lookup.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;
        /// <summary>
        /// Panel1 is shown only to visitors who are not logged in, so they can sign in before
        /// ordering.
        /// </summary>
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Label Label4;
        /// <summary>
        /// RadioButton1 and RadioButton2 choose the delivery type; Button2_Click stores 1 when
        /// RadioButton1 is checked and 0 otherwise.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButton RadioButton1;
        protected System.Web.UI.WebControls.RadioButton RadioButton2;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        /// <summary>
        /// RadioButton3 and RadioButton5 choose the payment method, stored as 1 or 3 by
        /// Button2_Click.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButton RadioButton3;
        protected System.Web.UI.WebControls.RadioButton RadioButton5;
        protected System.Web.UI.WebControls.Label Label7;
        /// <summary>
        /// Button2 places the order; Page_Load enables it only for an authenticated session.
        /// </summary>
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
        protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
        protected System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
        protected System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
        protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
        /// <summary>
        /// Button2_Click fills dataSet1 with a table named "users", separate from the designer-made
        /// "user" table, and reads the address fields from that table's first row.
        /// </summary>
        protected System.Data.DataSet dataSet1;
        protected System.Data.DataTable user;
        protected System.Data.DataColumn dataColumn1;
        protected System.Data.DataColumn dataColumn2;
        protected System.Data.DataColumn dataColumn3;
        protected System.Data.DataColumn dataColumn4;
        protected System.Data.DataColumn dataColumn5;
        protected System.Data.DataColumn dataColumn6;
        protected System.Data.DataColumn dataColumn7;
        protected System.Data.DataColumn dataColumn8;
        protected System.Data.DataColumn dataColumn9;
        protected System.Data.DataColumn dataColumn10;
        protected System.Data.DataColumn dataColumn11;
        protected System.Data.DataColumn dataColumn12;
        protected System.Data.DataColumn dataColumn13;
        protected System.Data.DataColumn dataColumn14;
        protected System.Data.DataColumn dataColumn15;
        protected System.Data.DataColumn dataColumn16;

        /// <summary>
        /// Runs on every request, postbacks included, so captions are reloaded each time before any
        /// click handler runs.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The session's Uzivatel object must exist; the cast and Open run outside the try, so
            // a missing object fails the request unlogged.
            using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try
                {
                    // Each lookup clears the parameters first so the command carries exactly one
                    // @id and one @language; adding them again without clearing would duplicate
                    // the names.
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Connection = conn;	
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // Each numeric id selects one entry of func_get_text, which returns the text
                    // for that id in the session's language; the id-to-control pairing below must
                    // stay as it is.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 162);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					// All lookups share one try, so if any one fails (for example ExecuteScalar
					// returning null and ToString throwing), the controls after it keep their
					// markup text.
					Label1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 104);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					Label2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 193);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					Label3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 163);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    // LinkButton1 gets its caption here; its click moves to the lost-password
                    // page.
                    LinkButton1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 133);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					Button1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 152);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					Label4.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 153);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					RadioButton1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 154);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					RadioButton2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 155);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					Label5.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 156);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					Label6.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 157);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					RadioButton3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 158);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					RadioButton5.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 160);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
					Label7.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();	
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 161);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    // Button2's caption is set even for anonymous visitors; the authentication
                    // check below only changes whether it is enabled.
                    Button2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                }
                catch (Exception ex)
                {
                    Eshop.App_Code.Error.Log(ex);
                }
            }
            // This check runs after the captions and outside the try, so it applies even when a
            // text lookup failed. After Button1_Click signs in and transfers back here, the panel
            // hides and ordering becomes possible.
            if (((App_Code.Uzivatel)Page.Session["Uzivatel"]).blnIsAuthenticated == true)
            {
                Panel1.Visible = false;
                Button2.Enabled = true;
            }
            else
            {
                Button2.Enabled = false;
                Panel1.Visible = true;
            }
        }

        /// <summary>
        /// Completes the order in a fixed order. It finds this session's open order id, loads the
        /// user's row, updates the order, builds and sends the notice mail, then redirects to the
        /// message page. Any failure before the send logs the error and redirects to
        /// WebFormError.aspx.
        /// </summary>
        protected void Button2_Click(object sender, System.EventArgs e)
        {
			// Delivery type: RadioButton1 checked gives 1; RadioButton2 or no choice gives 0.
			int typ = 1;
				if (RadioButton1.Checked == true)
				{ typ = 1; }
				else { typ = 0; }
            // Payment defaults to 1. RadioButton3 keeps it at 1 and RadioButton5 sets it to 3;
            // because RadioButton5 is tested last, it would win if both were checked.
            int pay = 1;
			if (RadioButton3.Checked == true)
			{ pay = 1; }
			if (RadioButton5.Checked == true)
			{ pay = 3; }
			int idorder = 0;

            using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try 
                {
                    // UpdateCommand is used here to run a SELECT; it is reconfigured below for the
                    // real UPDATE, so it must be cleared and given a new text each time.
                    sqlDataAdapter1.UpdateCommand.Parameters.Clear();
                    sqlDataAdapter1.UpdateCommand.Connection = conn;	
                    sqlDataAdapter1.UpdateCommand.CommandText="SELECT [id] FROM [dbo].[orders]where state=1 and session=@session";
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@session", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID);
                    // If no order with state 1 exists for this session, ExecuteScalar returns null
                    // and ToString throws. The outer catch then logs it and redirects to the error
                    // page before anything is written.
                    idorder=int.Parse(sqlDataAdapter1.UpdateCommand.ExecuteScalar().ToString());//returns the order id

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Connection = conn;					
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT * FROM users WHERE (id =@idUser )";
                    // The user id comes from the session, so this relies on Button1_Click (or
                    // another login) having set it.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@idUser",((App_Code.Uzivatel)Page.Session["Uzivatel"]).id);
                    // Fill creates the "users" table in dataSet1 from the query's columns; the
                    // parameters below read the address fields from it by column name.
                    sqlDataAdapter1.Fill(dataSet1, "users");										

                    sqlDataAdapter1.UpdateCommand.Parameters.Clear();
                    sqlDataAdapter1.UpdateCommand.Connection = conn;	
                    // The state = 1 condition means only an order that is still open can move to
                    // state 2. If a second submission finds no open order, it is stopped earlier
                    // by the null id lookup.
                    sqlDataAdapter1.UpdateCommand.CommandText="UPDATE orders SET state = 2, typdoruceni = @typdoruceni, zpusobplatby = @zpusobplatby, session = @session, titul = @titul, userfirstname = @userfirstname, userlastname = @userlastname, firma = @firma, ulice = @ulice, cp = @cp, mesto = @mesto, psc = @psc, stat = @stat, tel = @tel, email = @email, fafirma = @fafirma, faulice = @faulice, facp = @facp, famesto = @famesto, fapsc = @fapsc, fastat = @fastat, faico = @faico, fadic = @fadic WHERE (state = 1) AND (id = @idorder)";
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@typdoruceni", typ);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@zpusobplatby",pay);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@session",((App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@titul",((App_Code.Uzivatel)Page.Session["Uzivatel"]).title);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@idUser",((App_Code.Uzivatel)Page.Session["Uzivatel"]).id);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@idorder", idorder);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@userfirstname",((App_Code.Uzivatel)Page.Session["Uzivatel"]).firstName);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@userlastname",((App_Code.Uzivatel)Page.Session["Uzivatel"]).lastName);
                    // Rows[0] requires the users query to have returned a row; with none, an
                    // IndexOutOfRangeException sends control to the outer catch and the error
                    // page.
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@firma",dataSet1.Tables["users"].Rows[0]["firma"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@ulice",dataSet1.Tables["users"].Rows[0]["ulice"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@cp",dataSet1.Tables["users"].Rows[0]["cp"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@mesto",dataSet1.Tables["users"].Rows[0]["mesto"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@psc",dataSet1.Tables["users"].Rows[0]["psc"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@stat",dataSet1.Tables["users"].Rows[0]["stat"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@tel",dataSet1.Tables["users"].Rows[0]["tel"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@email",dataSet1.Tables["users"].Rows[0]["email"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@fafirma",dataSet1.Tables["users"].Rows[0]["fafirma"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@faulice",dataSet1.Tables["users"].Rows[0]["faulice"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@facp",dataSet1.Tables["users"].Rows[0]["facp"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@famesto",dataSet1.Tables["users"].Rows[0]["famesto"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@fapsc",dataSet1.Tables["users"].Rows[0]["fapsc"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@fastat",dataSet1.Tables["users"].Rows[0]["fastat"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@faico",dataSet1.Tables["users"].Rows[0]["faico"]);
                    sqlDataAdapter1.UpdateCommand.Parameters.Add("@fadic",dataSet1.Tables["users"].Rows[0]["fadic"]);
                    // ExecuteScalar runs the UPDATE; for a statement with no result set it returns
                    // null, which is ignored here.
                    sqlDataAdapter1.UpdateCommand.ExecuteScalar();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Connection = conn;
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.Text;
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    // Text id 3000 supplies the mail body in the session's language.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 3000);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    String mailobsahovaodpoved = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.Text;
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    // Text id 3001 is fetched with the same command, so the parameters are cleared
                    // again before the new @id.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 3001);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    String mailpredmet = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    // Sender and recipient are both the application's emailfrom address, so the
                    // notice goes to the shop's own mailbox.
                    MailMessage msg = new MailMessage(((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailfrom,((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailfrom);
                    // For order 57 and user id 12, the subject starts "Objednavka c.:57od
                    // zakaznika ID: 12 , jmeno : " followed by the session's first and last name
                    // separated by a space.
                    msg.Subject="Objednavka c.:"+idorder+"od zakaznika ID: "+((App_Code.Uzivatel)Page.Session["Uzivatel"]).id+" , jmeno : "+((App_Code.Uzivatel)Page.Session["Uzivatel"]).firstName+" "+((App_Code.Uzivatel)Page.Session["Uzivatel"]).lastName;
                    msg.Body=mailobsahovaodpoved;

                    // Only an HttpException from building or sending the mail is handled here. Any
                    // other exception from Send reaches the outer catch after the order row has
                    // already been set to state 2.
                    try
                    {
                        System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailserver);
                        smtpClient.Credentials = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.SMTPCredentials;
                        smtpClient.Send(msg);
                    }
                    catch (HttpException ex2)
                    {
                        Eshop.App_Code.Error.Log(ex2);
                    }				
                }
                catch (Exception ex)
                {
                    Eshop.App_Code.Error.Log(ex);
                    // Response.Redirect(string) ends the response, so a failed order never reaches
                    // the success redirect below.
                    Response.Redirect("WebFormError.aspx");
                }
            }
            // Success path: the message page shows text id 64.
            Response.Redirect("Msg.aspx?idmsg=64");
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so the adapter, its commands and
		/// dataSet1 exist when Page_Load and the click handlers use them.
		/// </summary>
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
			this.dataSet1 = new System.Data.DataSet();
			this.user = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.dataColumn3 = new System.Data.DataColumn();
			this.dataColumn4 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dataColumn6 = new System.Data.DataColumn();
			this.dataColumn7 = new System.Data.DataColumn();
			this.dataColumn8 = new System.Data.DataColumn();
			this.dataColumn9 = new System.Data.DataColumn();
			this.dataColumn10 = new System.Data.DataColumn();
			this.dataColumn11 = new System.Data.DataColumn();
			this.dataColumn12 = new System.Data.DataColumn();
			this.dataColumn13 = new System.Data.DataColumn();
			this.dataColumn14 = new System.Data.DataColumn();
			this.dataColumn15 = new System.Data.DataColumn();
			this.dataColumn16 = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.user)).BeginInit();
			// 
			// sqlDataAdapter1
			// 
			this.sqlDataAdapter1.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlDataAdapter1.InsertCommand = this.sqlInsertCommand1;
			this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
			this.sqlDataAdapter1.UpdateCommand = this.sqlUpdateCommand1;
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("cs-CZ");
			this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
																		  this.user});
			// 
			// user
			// 
			this.user.Columns.AddRange(new System.Data.DataColumn[] {
																		this.dataColumn1,
																		this.dataColumn2,
																		this.dataColumn3,
																		this.dataColumn4,
																		this.dataColumn5,
																		this.dataColumn6,
																		this.dataColumn7,
																		this.dataColumn8,
																		this.dataColumn9,
																		this.dataColumn10,
																		this.dataColumn11,
																		this.dataColumn12,
																		this.dataColumn13,
																		this.dataColumn14,
																		this.dataColumn15,
																		this.dataColumn16});
			this.user.TableName = "user";
			// 
			// dataColumn1
			// 
			this.dataColumn1.ColumnName = "firma";
			// 
			// dataColumn2
			// 
			this.dataColumn2.ColumnName = "email";
			// 
			// dataColumn3
			// 
			this.dataColumn3.ColumnName = "tel";
			// 
			// dataColumn4
			// 
			this.dataColumn4.ColumnName = "ulice";
			// 
			// dataColumn5
			// 
			this.dataColumn5.ColumnName = "cp";
			// 
			// dataColumn6
			// 
			this.dataColumn6.ColumnName = "mesto";
			// 
			// dataColumn7
			// 
			this.dataColumn7.ColumnName = "psc";
			// 
			// dataColumn8
			// 
			this.dataColumn8.ColumnName = "stat";
			this.dataColumn8.DataType = typeof(int);
			// 
			// dataColumn9
			// 
			this.dataColumn9.ColumnName = "fafirma";
			// 
			// dataColumn10
			// 
			this.dataColumn10.ColumnName = "faulice";
			// 
			// dataColumn11
			// 
			this.dataColumn11.ColumnName = "facp";
			// 
			// dataColumn12
			// 
			this.dataColumn12.ColumnName = "famesto";
			// 
			// dataColumn13
			// 
			this.dataColumn13.ColumnName = "fapsc";
			// 
			// dataColumn14
			// 
			this.dataColumn14.ColumnName = "fastat";
			this.dataColumn14.DataType = typeof(int);
			// 
			// dataColumn15
			// 
			this.dataColumn15.ColumnName = "faico";
			// 
			// dataColumn16
			// 
			this.dataColumn16.ColumnName = "fadic";
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.user)).EndInit();

		}
		#endregion


        /// <summary>
        /// Signs in from the panel. It hashes the password, requires exactly one matching users
        /// row, copies that row into the session's Uzivatel object, attaches the session's open
        /// order to the user, and re-executes this page.
        /// </summary>
        protected void Button1_Click(object sender, System.EventArgs e)
        {
            using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try 
                {
                    // The hash is computed from both the login name and the password, so the same
                    // password gives a different stored value for a different login.
                    string pwd = App_Code.Heslo.Hash(TextBox1.Text, TextBox2.Text);
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Connection = conn;	
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT COUNT(id) FROM users WHERE (loginname = @loginname) AND (pwd = @pwd)";
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@loginname", TextBox1.Text);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@pwd", pwd);
                    // COUNT returns an int, so the direct cast holds; a match gives 1 and no match
                    // gives 0.
                    int result = (int)sqlDataAdapter1.SelectCommand.ExecuteScalar();		
                    // Zero matches, or more than one, take the else branch and throw.
                    if (result == 1) 
                    {	
                        sqlDataAdapter1.SelectCommand.Parameters.Clear();
                        sqlDataAdapter1.SelectCommand.Connection = conn;	
                        sqlDataAdapter1.SelectCommand.CommandText = "SELECT id, vip, titul, firstname, lastname, email, pohlavi, typ FROM users WHERE (loginname = @loginname) AND (pwd = @pwd)";
                        sqlDataAdapter1.SelectCommand.Parameters.Add("@loginname", TextBox1.Text);
                        sqlDataAdapter1.SelectCommand.Parameters.Add("@pwd", pwd);
                        // With a single matching row, the loop body runs once; the reader fills
                        // id, type, typ, names and e-mail, and marks the session authenticated.
                        System.Data.SqlClient.SqlDataReader sqlReader = sqlDataAdapter1.SelectCommand.ExecuteReader();			
                        while (sqlReader.Read()) 
                        {
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).id = sqlReader.GetInt32(0);
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).type = sqlReader.GetBoolean(1);
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).typ = sqlReader.GetInt32(7);
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).blnIsAuthenticated = true;
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).strLoginName = TextBox1.Text;
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).strPwd = pwd;
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).dtCasprihlaseni = System.DateTime.Now;
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).firstName = sqlReader.GetString(3);
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).lastName = sqlReader.GetString(4);
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).strJmeno = sqlReader.GetString(3) + " " + sqlReader.GetString(4);
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).email = sqlReader.GetString(5);
                        }                        		
                        // The reader must be closed before the next command runs on the same
                        // connection, because a connection without multiple active result sets
                        // allows only one open reader.
                        sqlReader.Close();
                        sqlDataAdapter1.UpdateCommand.Parameters.Clear();
                        sqlDataAdapter1.UpdateCommand.Connection = conn;	
                        // Any cart this session built while anonymous (state 1) now belongs to the
                        // signed-in user.
                        sqlDataAdapter1.UpdateCommand.CommandText = "UPDATE orders SET idUser = @idUser WHERE (session = @session) and state = 1";
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@idUser",((App_Code.Uzivatel)Page.Session["Uzivatel"]).id);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@session",((App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID);				
                        sqlDataAdapter1.UpdateCommand.ExecuteNonQuery();
                        // A typ of 666 also sets blnSprava on the session object.
                        if (((App_Code.Uzivatel)Page.Session["Uzivatel"]).typ==666) 
                        {
                            ((App_Code.Uzivatel)Page.Session["Uzivatel"]).blnSprava = true;
                        }				
                    }
                    else 
                    {
                        // The exception sends a failed login into the catch, which only logs it;
                        // the session stays unauthenticated and the page is re-run unchanged.
                        throw new Exception("Nepovolený přístup");
                    }
                }
                catch (Exception ex)
                {
                    Eshop.App_Code.Error.Log(ex);
                }
            }
            // Server.Transfer re-runs this page on the server in both the success and failure
            // cases, so Page_Load reapplies the panel and button state from the updated session.
            Server.Transfer("ObjednatsRegistraci.aspx");
        }	
		
		/// <summary>
		/// Moves to the static lost-password page.
		/// </summary>
		protected void LinkButton1_Click(object sender, System.EventArgs e) 
		{
			// Server.Transfer keeps the browser's URL unchanged while serving lostpwd.htm.
			Server.Transfer("lostpwd.htm");
		}			
	}
}
