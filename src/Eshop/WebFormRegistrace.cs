/*
 * Serves one page for registering a customer, editing a signed-in customer's profile, deleting an
 * account and signing in, all against the users table. On the first request it fills both country
 * lists from staty, copies the signed-in user's row into the form, and fetches every caption
 * through func_get_text in the user's language. Button3 checks a login name against a hashed
 * password and, on a single match, copies the row into the session object and attaches that
 * session's open orders to the user. Button1 either deletes the row matching the credentials, or
 * inserts a new row or updates the signed-in user's row, then transfers to a message page or the
 * error page. Every handler takes its connection, user id and language from the App_Code.Uzivatel
 * object in Session["Uzivatel"], and they all reuse the adapter's SelectCommand, clearing its
 * parameters before each new statement.
 */
namespace Eshop
{
    /// <summary>
    /// Implementing IRequiresSessionState makes ASP.NET give this page read and write session
    /// access, which it needs because every handler reads Session["Uzivatel"] and Button3_Click
    /// writes sign-in data back into that object.
    /// </summary>
    public class WebFormRegistrace : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        protected System.Data.DataSet dataSet1;
        /// <summary>
        /// InitializeComponent takes this connection's string from the ConnectionString app
        /// setting, but every handler here points the command at the session's own connection from
        /// db.Open() before running it.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1;
        /// <summary>
        /// InitializeComponent wires the four commands below into this adapter and maps them to the
        /// staty table; the handlers reuse its SelectCommand for every statement on the page,
        /// including DELETE, INSERT and UPDATE.
        /// </summary>
        protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
        protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
        protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
        /// <summary>
        /// Button3_Click reuses this UpdateCommand for the orders update after clearing the staty
        /// parameters it was built with.
        /// </summary>
        protected System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
        protected System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
        /// <summary>
        /// Holds the staty rows that PageLoad fills: a non-null, read-only int id and a nazev text
        /// column.
        /// </summary>
        protected System.Data.DataTable dataTable1;
        protected System.Data.DataColumn dataColumn1;
        protected System.Data.DataColumn dataColumn2;
        protected System.Data.DataTable dataTable2;
        protected System.Data.DataColumn dataColumn3;
        protected System.Data.DataColumn dataColumn4;
        protected System.Web.UI.WebControls.Label Label43;
        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// Login name: it is the first argument to App_Code.Heslo.Hash and the loginname value for
        /// sign-in, delete and save, and PageLoad fills it from the session's strLoginName.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.Label Label2;
        /// <summary>
        /// Password text; it reaches the database only as the second argument to
        /// App_Code.Heslo.Hash.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        /// <summary>
        /// Sign-in button handled by Button3_Click; PageLoad and both TextChanged handlers put the
        /// focus on it.
        /// </summary>
        protected System.Web.UI.WebControls.Button Button3;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.Label Label4;
        /// <summary>
        /// RadioButton1 is never read when saving; only RadioButton2 decides the stored gender
        /// value.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButton RadioButton1;
        protected System.Web.UI.WebControls.RadioButton RadioButton2;
        protected System.Web.UI.WebControls.CheckBox CheckBox2;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.TextBox TextBox5;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.Label Label16;
        protected System.Web.UI.WebControls.TextBox TextBox10;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.TextBox TextBox6;
        protected System.Web.UI.WebControls.Label Label12;
        protected System.Web.UI.WebControls.TextBox TextBox7;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected System.Web.UI.WebControls.Label Label17;
        protected System.Web.UI.WebControls.TextBox TextBox11;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected System.Web.UI.WebControls.Label Label13;
        protected System.Web.UI.WebControls.TextBox TextBox8;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected System.Web.UI.WebControls.Label Label18;
        protected System.Web.UI.WebControls.TextBox TextBox12;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected System.Web.UI.WebControls.Label Label14;
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        protected System.Web.UI.WebControls.Label Label15;
        protected System.Web.UI.WebControls.TextBox TextBox9;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected System.Web.UI.WebControls.Label Label19;
        protected System.Web.UI.WebControls.TextBox TextBox13;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected System.Web.UI.WebControls.Label Label44;
        protected System.Web.UI.WebControls.Label Label20;
        protected System.Web.UI.WebControls.Label Label21;
        protected System.Web.UI.WebControls.TextBox TextBox14;
        protected System.Web.UI.WebControls.Label Label22;
        protected System.Web.UI.WebControls.TextBox TextBox15;
        protected System.Web.UI.WebControls.Label Label26;
        protected System.Web.UI.WebControls.TextBox TextBox18;
        protected System.Web.UI.WebControls.Label Label23;
        protected System.Web.UI.WebControls.TextBox TextBox16;
        protected System.Web.UI.WebControls.Label Label27;
        protected System.Web.UI.WebControls.TextBox TextBox19;
        protected System.Web.UI.WebControls.Label Label24;
        protected System.Web.UI.WebControls.DropDownList DropDownList2;
        protected System.Web.UI.WebControls.Label Label25;
        protected System.Web.UI.WebControls.TextBox TextBox17;
        protected System.Web.UI.WebControls.Label Label28;
        protected System.Web.UI.WebControls.TextBox TextBox20;
        protected System.Web.UI.WebControls.Label Label41;
        /// <summary>
        /// Save button handled by Button1_Click; its action depends on CheckBox1.
        /// </summary>
        protected System.Web.UI.WebControls.Button Button1;
        /// <summary>
        /// When checked, Button1_Click deletes the account matching the entered credentials instead
        /// of saving the form.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox CheckBox1;

        /// <summary>
        /// Runs on every request, but the form, lists and captions are loaded only on the first
        /// GET; postbacks keep the values the controls restored from view state and the user's
        /// edits.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
            if (!IsPostBack)
            {
                this.PageLoad();
            }
        }
        /// <summary>
        /// Loads the form in a fixed order on one connection: countries first, then the profile row
        /// through a reader, then the captions through scalar calls. The reader must be closed
        /// before the scalar calls, because a connection with an open reader can take no further
        /// command. The session must already hold an App_Code.Uzivatel; otherwise reading .db
        /// throws in the using header, outside the try, so the error is not logged here.
        /// </summary>
        private void PageLoad()
        {

            this.Button3.Focus();
            // The using block disposes the connection on every exit path, which also releases the
            // reader if an exception skips its Close call.
            using (System.Data.SqlClient.SqlConnection conn = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).db.Open())
            {
                try
                {

                    // Parameters stay on the shared SelectCommand between statements and between
                    // handlers, so each statement starts by clearing them; a leftover @id would
                    // clash with the one added for the next query.
                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    this.sqlDataAdapter1.SelectCommand.Connection = conn;
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [id],[nazev] FROM [dbo].[staty]";
                    // The rows go into the staty table of dataSet1, which is dataTable1 with its
                    // id and nazev columns.
                    this.sqlDataAdapter1.Fill(this.dataSet1, "staty");
                    // Both lists are bound right after the fill, so binding sees the loaded
                    // country rows.
                    this.DropDownList1.DataBind();
                    this.DropDownList2.DataBind();


                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // Every column is wrapped in isnull(...,'') so that GetString below never
                    // meets DBNull. The ordinals used below follow this column list, for example 0
                    // titul, 5 email, 9 ulice, 14 fafirma, 22 zasilatnovinky.
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT  isnull(titul,''), isnull(firstname,''), isnull(middlename,''), isnull(lastname,''), isnull(firma,''), isnull(email,''), isnull(tel,''), isnull(pohlavi,''), isnull(typ,''), isnull(ulice,''), isnull(cp,''), isnull(mesto,''), isnull(psc,''), isnull(stat,''), isnull(fafirma,''), isnull(faulice,''), isnull(facp,''), isnull(famesto,''), isnull(fapsc,''), isnull(fastat,''), isnull(faico,''), isnull(fadic,''), isnull(zasilatnovinky,''), isnull(Edoba,''), isnull(loginname,''), isnull(pwd,''), isnull(sleva,''), isnull(vip,'') FROM users WHERE(id = @id)";

                    // Filters on the session's user id. A guest with id 0 is expected to match no
                    // row; the check inside the loop also skips any row found for id 0.
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).id);
                    // The reader runs on conn, because SelectCommand.Connection was switched to it
                    // before the fill.
                    System.Data.SqlClient.SqlDataReader myReader = this.sqlDataAdapter1.SelectCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        // Only a signed-in user gets values copied; for id 0 every field keeps its
                        // empty markup value.
                        if (((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).id != 0)
                        {
                            //Profil
                            this.TextBox3.Text = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).strLoginName;
                            // Registrace
                            this.CheckBox2.Checked = myReader.GetBoolean(22);
                            // Each text box here receives the same column that Button1_Click later
                            // writes from it, so an unchanged form saves back the same values. An
                            // empty field saved as NULL returns as '' through isnull and shows
                            // empty again.
                            this.TextBox4.Text = myReader.GetString(0);
                            this.TextBox5.Text = myReader.GetString(1);
                            this.TextBox10.Text = myReader.GetString(3);
                            this.TextBox6.Text = myReader.GetString(4);
                            this.TextBox7.Text = myReader.GetString(9);
                            this.TextBox11.Text = myReader.GetString(10);
                            this.TextBox8.Text = myReader.GetString(12);
                            // Ordinal 11 is mesto and ordinal 12 is psc, so TextBox12 and TextBox8
                            // take these columns in reverse of their list order.
                            this.TextBox12.Text = myReader.GetString(11);
                            this.TextBox9.Text = myReader.GetString(6);
                            this.TextBox13.Text = myReader.GetString(5);
                            this.TextBox14.Text = myReader.GetString(14);
                            this.TextBox15.Text = myReader.GetString(15);
                            this.TextBox18.Text = myReader.GetString(16);
                            // Ordinal 18 is fapsc and ordinal 17 is famesto, which matches the
                            // @fapsc and @famesto sources in Button1_Click.
                            this.TextBox16.Text = myReader.GetString(18);
                            this.TextBox19.Text = myReader.GetString(17);
                            this.TextBox17.Text = myReader.GetString(20);
                            this.TextBox20.Text = myReader.GetString(21);
                        }
                    }
                    // The reader is closed before the scalar calls below because they run on the
                    // same connection.
                    myReader.Close();
                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // @id is added as BigInt with no value; every caption below sets only its
                    // value, and the command text stays the same for all of them.
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", System.Data.SqlDbType.BigInt);
                    // The language passed here and reassigned before each call always comes from
                    // the same session object.
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);

                    // Each ExecuteScalar returns the single column of a single row. If
                    // func_get_text yields NULL, ExecuteScalar returns DBNull.Value, whose
                    // ToString is an empty string, so the control is left blank.
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 91;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    // Each caption pairs a text id with one control. Ids 105 to 108 serve both
                    // Label11 to Label14 and Label21 to Label24, and ids 111 and 112 serve both
                    // Label17, Label18 and Label26, Label27, so those address captions share their
                    // texts.
                    this.Label43.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 92;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 93;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label2.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 94;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label3.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 95;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label4.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 96;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.RadioButton1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 97;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.RadioButton2.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 133;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    // Button3's caption uses id 133 and is fetched between the RadioButton2 and
                    // CheckBox2 captions, out of numeric order.
                    this.Button3.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 98;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.CheckBox2.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 99;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label5.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 102;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label8.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 103;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label9.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 104;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label10.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 105;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label11.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 106;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label12.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 107;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label13.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 108;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label14.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 109;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label15.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 110;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label16.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 111;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label17.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 112;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label18.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 113;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label19.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 114;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label44.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 115;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label20.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    // Id 105 again, as for Label11 above: the second address block reuses the
                    // first block's caption texts.
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 105;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label21.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 106;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label22.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 107;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label23.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 108;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label24.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 116;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label25.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    // Id 111 again, as for Label17, so Label26 shows the same text.
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 111;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label26.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 112;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label27.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 117;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label28.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 130;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.Label41.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 131;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    this.CheckBox1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 132;
                    this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                    // Button1's caption is fetched last; a failure in any earlier call skips every
                    // caption after it.
                    this.Button1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();


                }
                catch (System.Exception ex)
                {
                    // Any failure while loading is logged, and the page still renders with
                    // whatever was filled before the exception.
                    App_Code.Error.Log(ex);
                }

            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the adapter, commands and data set exist
        /// before Page_Load and the click handlers use them.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Calling the base raises the page's Init event after the components have been built.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
            this.dataSet1 = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataTable2 = new System.Data.DataTable();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
            this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable2)).BeginInit();
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            this.dataSet1.Locale = new System.Globalization.CultureInfo("cs-CZ");
            this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
															  this.dataTable1,
															  this.dataTable2});
            // 
            // dataTable1
            // 
            this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
														   this.dataColumn1,
														   this.dataColumn2});
            this.dataTable1.TableName = "staty";
            // 
            // dataColumn1
            // 
            this.dataColumn1.AllowDBNull = false;
            this.dataColumn1.ColumnName = "id";
            this.dataColumn1.DataType = typeof(int);
            this.dataColumn1.ReadOnly = true;
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "nazev";
            // 
            // dataTable2
            // 
            this.dataTable2.Columns.AddRange(new System.Data.DataColumn[] {
														   this.dataColumn3,
														   this.dataColumn4});
            this.dataTable2.TableName = "styly";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "id";
            this.dataColumn3.DataType = typeof(int);
            this.dataColumn3.ReadOnly = true;
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "nazev";
            this.dataColumn4.ReadOnly = true;
            // 
            // sqlConnection1
            // 
            this.sqlConnection1.ConnectionString = ((string)(configurationAppSettings.GetValue("ConnectionString", typeof(string))));
            // 
            // sqlDataAdapter1
            // 
            this.sqlDataAdapter1.DeleteCommand = this.sqlDeleteCommand1;
            this.sqlDataAdapter1.InsertCommand = this.sqlInsertCommand1;
            this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
            this.sqlDataAdapter1.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																	   new System.Data.Common.DataTableMapping("Table", "staty", new System.Data.Common.DataColumnMapping[] {
																																				   new System.Data.Common.DataColumnMapping("id", "id"),
																																				   new System.Data.Common.DataColumnMapping("nazev", "nazev")})});
            this.sqlDataAdapter1.UpdateCommand = this.sqlUpdateCommand1;
            // 
            // sqlDeleteCommand1
            // 
            this.sqlDeleteCommand1.CommandText = "DELETE FROM dbo.staty WHERE (id = @Original_id) AND (nazev = @Original_nazev)";
            this.sqlDeleteCommand1.Connection = this.sqlConnection1;
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_id", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "id", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_nazev", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "nazev", System.Data.DataRowVersion.Original, null));
            // 
            // sqlInsertCommand1
            // 
            this.sqlInsertCommand1.CommandText = "INSERT INTO dbo.staty(id, nazev) VALUES (@id, @nazev); SELECT id, nazev FROM dbo." +
                "staty WHERE (id = @id)";
            this.sqlInsertCommand1.Connection = this.sqlConnection1;
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 4, "id"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@nazev", System.Data.SqlDbType.NVarChar, 50, "nazev"));
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = "SELECT id, nazev FROM dbo.staty";
            this.sqlSelectCommand1.Connection = this.sqlConnection1;
            // 
            // sqlUpdateCommand1
            // 
            this.sqlUpdateCommand1.CommandText = "UPDATE dbo.staty SET id = @id, nazev = @nazev WHERE (id = @Original_id) AND (naze" +
                "v = @Original_nazev); SELECT id, nazev FROM dbo.staty WHERE (id = @id)";
            this.sqlUpdateCommand1.Connection = this.sqlConnection1;
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 4, "id"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@nazev", System.Data.SqlDbType.NVarChar, 50, "nazev"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_id", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "id", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_nazev", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "nazev", System.Data.DataRowVersion.Original, null));
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable2)).EndInit();

        }
        #endregion
        /// <summary>
        /// Deletes or saves the account only when every validator on the page passed; with invalid
        /// input nothing is written and no transfer happens, so the form shows again.
        /// </summary>
        protected void Button1_Click(object sender, System.EventArgs e)
        {
            if (this.Page.IsValid)
            {
                // Default destination after success; every failure path below replaces it with
                // WebFormError.aspx.
                string target = "Msg.aspx?idmsg=65";
                // This outer try catches failures the inner ones cannot reach, such as the session
                // cast or db.Open() in a using header.
                try
                {
                    // A checked CheckBox1 chooses deletion; otherwise the form is saved.
                    if (this.CheckBox1.Checked)
                    {
                        ///////////vymažem
                        using (System.Data.SqlClient.SqlConnection conn = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).db.Open())
                        {
                            // Errors from the delete itself or a zero-row result are logged here,
                            // and the target switches to the error page.
                            try
                            {
                                this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                                this.sqlDataAdapter1.SelectCommand.Connection = conn;
                                // The row is deleted only when both the login name and the stored
                                // hash match, so a wrong password deletes nothing.
                                this.sqlDataAdapter1.SelectCommand.CommandText = "DELETE FROM users WHERE (loginname = @loginname) AND (pwd = @pwd)";
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@loginname", this.TextBox3.Text);
                                // The hash is computed from the login name and password in the
                                // same way as in Button3_Click and the save branch, so the value
                                // matches what was stored at registration.
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@pwd", App_Code.Heslo.Hash(this.TextBox3.Text, this.TextBox2.Text));
                                // ExecuteNonQuery returns the number of deleted rows; 0 means no
                                // row matched the credentials.
                                if (this.sqlDataAdapter1.SelectCommand.ExecuteNonQuery() == 0)
                                {
                                    // Throwing here sends control to the catch just below, so a
                                    // credential mismatch ends on the error page like any other
                                    // failure.
                                    throw new System.Exception("Nepovolený přístup");
                                }


                            }
                            catch (System.Exception ex)
                            {
                                App_Code.Error.Log(ex);
                                target = "WebFormError.aspx";
                            }
                        }

                    }
                    else
                    {
                        ////////// vložím
                        using (System.Data.SqlClient.SqlConnection conn = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).db.Open())
                        {
                            // Logs any failure while building or running the insert or update, and
                            // sends the user to the error page.
                            try
                            {
                                this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                                this.sqlDataAdapter1.SelectCommand.Connection = conn;

                                // The INSERT is the default; a signed-in user's id replaces it
                                // with an UPDATE just below, and both statements take their values
                                // from the same parameter list built afterwards.
                                this.sqlDataAdapter1.SelectCommand.CommandText = "INSERT INTO users (titul, firstname, middlename, lastname, firma, email, tel, pohlavi, typ, ulice, cp, mesto, psc, stat, fafirma, faulice, facp, famesto, fapsc, fastat, faico,fadic, zasilatnovinky,Edoba, loginname, pwd, sleva) VALUES (@titul, @firstname, @middlename, @lastname, @firma, @email, @tel, @pohlavi, @typ, @ulice, @cp, @mesto, @psc, @stat, @fafirma, @faulice, @facp, @famesto, @fapsc, @fastat, @faico, @fadic, @zasilatnovinky, @Edoba, @loginname, @pwd, @sleva)";
                                // Session id 0 means no one is signed in, so a new row is
                                // inserted; any other id updates that user's own row.
                                if (((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).id != 0)
                                {
                                    // A signed-in customer saves the profile: their own row takes the fields the
                                    // profile shows filled in (gender and countries are not among them).
                                    this.sqlDataAdapter1.SelectCommand.CommandText = "UPDATE users SET titul = @titul, firstname = @firstname, lastname = @lastname, firma = @firma, email = @email, tel = @tel, ulice = @ulice, cp = @cp, mesto = @mesto, psc = @psc, fafirma = @fafirma, faulice = @faulice, facp = @facp, famesto = @famesto, fapsc = @fapsc, faico = @faico, fadic = @fadic, zasilatnovinky = @zasilatnovinky, loginname = @loginname, pwd = @pwd WHERE (id = @id)";
                                    // @id is added only in the UPDATE case, because the INSERT
                                    // text does not name it.
                                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).id);
                                }


                                // Empty text boxes become DBNull.Value, so the column stores NULL
                                // rather than an empty string; PageLoad's isnull turns it back
                                // into '' when loading.
                                if (this.TextBox4.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters.Add("@titul", this.TextBox4.Text); else this.sqlDataAdapter1.SelectCommand.Parameters.Add("@titul", System.DBNull.Value);
                                if (this.TextBox5.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters.Add("@firstname", this.TextBox5.Text); else this.sqlDataAdapter1.SelectCommand.Parameters.Add("@firstname", System.DBNull.Value);
                                // Middle name has no input on this form and is always sent as an
                                // empty string.
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@middlename", "");
                                if (this.TextBox10.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters.Add("@lastname", this.TextBox10.Text); else this.sqlDataAdapter1.SelectCommand.Parameters.Add("@lastname", System.DBNull.Value);
                                if (this.TextBox6.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters.Add("@firma", this.TextBox6.Text); else this.sqlDataAdapter1.SelectCommand.Parameters.Add("@firma", System.DBNull.Value);
                                if (this.TextBox13.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters.Add("@email", this.TextBox13.Text); else this.sqlDataAdapter1.SelectCommand.Parameters.Add("@email", System.DBNull.Value);
                                if (this.TextBox9.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters.Add("@tel", this.TextBox9.Text); else this.sqlDataAdapter1.SelectCommand.Parameters.Add("@tel", System.DBNull.Value);
                                // RadioButton2 stores "male"; any other state, including neither
                                // button checked, stores "female".
                                if (this.RadioButton2.Checked)
                                {
                                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@pohlavi", "male");
                                }
                                else
                                {
                                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@pohlavi", "female");
                                }
                                // The remaining parameters are added typed and without a value,
                                // then filled in below; every one of them must receive a value
                                // before ExecuteNonQuery.
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@typ", System.Data.SqlDbType.Int);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@ulice", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@cp", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@mesto", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@psc", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@stat", System.Data.SqlDbType.Int);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@fafirma", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@faulice", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@facp", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@famesto", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@fapsc", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@fastat", System.Data.SqlDbType.Int);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@faico", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@fadic", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@zasilatnovinky", System.Data.SqlDbType.Bit);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@Edoba", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@loginname", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@pwd", System.Data.SqlDbType.NVarChar);
                                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@sleva", System.Data.SqlDbType.Int);
                                // A new row always starts with typ 0, Edoba "0" and sleva 0. The
                                // UPDATE text names none of these columns, so an existing row
                                // keeps its values.
                                this.sqlDataAdapter1.SelectCommand.Parameters["@typ"].Value = 0;
                                this.sqlDataAdapter1.SelectCommand.Parameters["@Edoba"].Value = "0";
                                // Same rule as the earlier fields: text when present, otherwise
                                // NULL.
                                if (this.TextBox7.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@ulice"].Value = this.TextBox7.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@ulice"].Value = System.DBNull.Value;
                                if (this.TextBox11.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@cp"].Value = this.TextBox11.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@cp"].Value = System.DBNull.Value;
                                if (this.TextBox12.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@mesto"].Value = this.TextBox12.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@mesto"].Value = System.DBNull.Value;
                                if (this.TextBox8.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@psc"].Value = this.TextBox8.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@psc"].Value = System.DBNull.Value;
                                // The selected item's value is a string that is converted for the
                                // Int parameter when the command runs; a value that is not
                                // numeric, or a list with no selection, makes the save fail into
                                // the catch.
                                this.sqlDataAdapter1.SelectCommand.Parameters["@stat"].Value = this.DropDownList1.SelectedItem.Value;
                                if (this.TextBox14.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@fafirma"].Value = this.TextBox14.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@fafirma"].Value = System.DBNull.Value;
                                if (this.TextBox15.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@faulice"].Value = this.TextBox15.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@faulice"].Value = System.DBNull.Value;
                                if (this.TextBox18.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@facp"].Value = this.TextBox18.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@facp"].Value = System.DBNull.Value;
                                if (this.TextBox19.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@famesto"].Value = this.TextBox19.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@famesto"].Value = System.DBNull.Value;
                                if (this.TextBox16.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@fapsc"].Value = this.TextBox16.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@fapsc"].Value = System.DBNull.Value;
                                // Same conversion as for @stat, taken from the second country
                                // list.
                                this.sqlDataAdapter1.SelectCommand.Parameters["@fastat"].Value = this.DropDownList2.SelectedItem.Value;
                                if (this.TextBox17.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@faico"].Value = this.TextBox17.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@faico"].Value = System.DBNull.Value;
                                if (this.TextBox20.Text.Length > 0) this.sqlDataAdapter1.SelectCommand.Parameters["@fadic"].Value = this.TextBox20.Text; else this.sqlDataAdapter1.SelectCommand.Parameters["@fadic"].Value = System.DBNull.Value;
                                // The checkbox's bool is sent as a bit.
                                this.sqlDataAdapter1.SelectCommand.Parameters["@zasilatnovinky"].Value = this.CheckBox2.Checked;
                                this.sqlDataAdapter1.SelectCommand.Parameters["@loginname"].Value = this.TextBox3.Text;
                                // The stored password is the hash of the login name and password,
                                // which is exactly what Button3_Click compares against.
                                this.sqlDataAdapter1.SelectCommand.Parameters["@pwd"].Value = App_Code.Heslo.Hash(this.TextBox3.Text, this.TextBox2.Text);
                                // New rows start with sleva 0.
                                this.sqlDataAdapter1.SelectCommand.Parameters["@sleva"].Value = 0;
                                // The row count is not checked, so an UPDATE that matches no row
                                // still ends on the success message.
                                this.sqlDataAdapter1.SelectCommand.ExecuteNonQuery();

                            }
                            catch (System.Exception ex)
                            {
                                // Logged once here; the outer catch is not reached for this
                                // failure.
                                App_Code.Error.Log(ex);
                                // Switching the target here means the transfer below goes to the
                                // error page.
                                target = "WebFormError.aspx";
                            }
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    // Catches failures outside the inner blocks, such as a missing session object
                    // or a failed db.Open().
                    App_Code.Error.Log(ex);
                    target = "WebFormError.aspx";
                }

                // The transfer sits after all the try blocks. In classic ASP.NET, Server.Transfer
                // ends the request by raising a thread abort, and keeping it outside the try means
                // that abort is not caught and logged as an error.
                Server.Transfer(target);
            }
        }
        /// <summary>
        /// Signs a user in: it counts the rows matching the login name and password hash, loads the
        /// one matching row into the session object, attaches this session's open orders to the
        /// user, then always transfers to Default.aspx. Failed sign-ins are only logged, not
        /// reported on this page.
        /// </summary>
        protected void Button3_Click(object sender, System.EventArgs e)
        {
            // The session object has to exist already, since it supplies the connection before the
            // try.
            using (System.Data.SqlClient.SqlConnection conn = ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).db.Open())
            {
                try
                {
                    // The hash is computed once and shared by both queries below, and it is stored
                    // in the session as strPwd.
                    string pwd = App_Code.Heslo.Hash(this.TextBox3.Text, this.TextBox2.Text);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    this.sqlDataAdapter1.SelectCommand.Connection = conn;
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT COUNT(id) FROM users WHERE (loginname = @loginname) AND (pwd = @pwd)";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@loginname", this.TextBox3.Text);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@pwd", pwd);
                    // COUNT returns an int, so the direct cast holds; a NULL or non-int result
                    // would throw into the catch.
                    int answer = (int)this.sqlDataAdapter1.SelectCommand.ExecuteScalar();
                    // Exactly one match is required; both 0 and a duplicate login name with the
                    // same hash fall to the exception below.
                    if (answer == 1)
                    {
                        this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                        this.sqlDataAdapter1.SelectCommand.Connection = conn;
                        // The reader's ordinals follow this column list: 0 id, 1 vip, 3 firstname,
                        // 4 lastname, 5 email, 7 typ.
                        this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT id, vip, titul, firstname, lastname, email, pohlavi, typ FROM users WHERE (loginname = @loginname) AND (pwd = @pwd)";
                        this.sqlDataAdapter1.SelectCommand.Parameters.Add("@loginname", this.TextBox3.Text);
                        this.sqlDataAdapter1.SelectCommand.Parameters.Add("@pwd", pwd);
                        System.Data.SqlClient.SqlDataReader myReader;
                        myReader = this.sqlDataAdapter1.SelectCommand.ExecuteReader();
                        // With the count of 1 checked above, this loop copies exactly one row into
                        // the session object.
                        while (myReader.Read())
                        {
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).id = myReader.GetInt32(0);
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).type = myReader.GetBoolean(1);
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).typ = myReader.GetInt32(7);
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).blnIsAuthenticated = true;
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).strLoginName = this.TextBox3.Text;
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).strPwd = pwd;
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).dtCasprihlaseni = System.DateTime.Now;
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).firstName = myReader.GetString(3);
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).lastName = myReader.GetString(4);
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).strJmeno = myReader.GetString(3) + " " + myReader.GetString(4);
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).email = myReader.GetString(5);

                        }
                        // The reader has to be closed before the orders update can run on the same
                        // connection.
                        myReader.Close();
                        // The UpdateCommand still holds the staty parameters from
                        // InitializeComponent, so they are cleared before the orders statement
                        // reuses it.
                        this.sqlDataAdapter1.UpdateCommand.Parameters.Clear();
                        this.sqlDataAdapter1.UpdateCommand.Connection = conn;
                        // Only orders in state 1 that carry this session's SessionID get the
                        // user's id, so orders from this session that are already in other states
                        // are left alone.
                        this.sqlDataAdapter1.UpdateCommand.CommandText = "UPDATE orders SET idUser = @idUser WHERE (session = @session) and state = 1";
                        // The id comes from the row just read into the session object, so this
                        // step must follow the reader loop.
                        this.sqlDataAdapter1.UpdateCommand.Parameters.Add("@idUser", ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).id);
                        this.sqlDataAdapter1.UpdateCommand.Parameters.Add("@session", ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).SessionID);
                        this.sqlDataAdapter1.UpdateCommand.ExecuteNonQuery();

                        // A typ of exactly 666 also sets blnSprava on the session object; any
                        // other value leaves that flag as it was.
                        if (((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).typ == 666)
                        {
                            ((App_Code.Uzivatel)this.Page.Session["Uzivatel"]).blnSprava = true;
                        }

                    }
                    else
                    {
                        // Reached when the count is not exactly 1; the catch below logs the
                        // message, and the transfer still happens.
                        throw new System.Exception("Nepovolený přístup");
                    }
                }
                catch (System.Exception ex)
                {
                    // Logging is the only response to a failure; the session keeps whatever values
                    // were set before the failure.
                    App_Code.Error.Log(ex);
                }
                // The transfer runs after both success and failure. Its thread abort is raised
                // outside the try, so it is not caught, while the using block still disposes the
                // connection as the abort unwinds.
                Server.Transfer("Default.aspx");
            }

        }

        /// <summary>
        /// Raised on a postback when the password text changed; it only moves the focus to Button3,
        /// as PageLoad does.
        /// </summary>
        protected void TextBox2_TextChanged(object sender, System.EventArgs e)
        {
            this.Button3.Focus();
        }

        /// <summary>
        /// Raised on a postback when the login name changed; like the password handler, it returns
        /// the focus to Button3.
        /// </summary>
        protected void TextBox3_TextChanged(object sender, System.EventArgs e)
        {
            this.Button3.Focus();
        }
    }
}
