/*
 * Code-behind for an order form that collects contact data and two address blocks, the plain
 * columns (ulice, cp, mesto, psc, stat) and their fa-prefixed counterparts. On first load,
 * PageLoad fills a countries table for the two dropdowns and then reuses the same adapter's select
 * command to fetch every caption on the page through func_get_text in the session user's language.
 * On submit, Button1_Click validates the form, finds the session's order in state 1, writes the
 * form values into it while moving it to state 2, e-mails the configured sender address and zeroes
 * two basket fields before redirecting to a message page. Both paths take the connection,
 * language, session id and mail settings from the App_Code.Uzivatel object in Session["Uzivatel"],
 * which must be present and of that type, or the cast fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Net.Mail;

namespace Eshop
{
    /// <summary>
    /// Page class whose controls are bound from the markup by their field names, so a renamed field
    /// must also be renamed in the .aspx file.
    /// </summary>
    public class WebFormObjednatbezRegistrace : System.Web.UI.Page
    {
        /// <summary>
        /// Labels hold only captions fetched in PageLoad. Each field's text id can be found by
        /// searching PageLoad for the field name.
        /// </summary>
        protected Label Label1;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        /// <summary>
        /// TextBox1 to TextBox10 feed the first address block: 1 titul, 2 userfirstname, 7
        /// userlastname, 3 firma, 4 ulice, 8 cp, 9 mesto, 5 psc, 6 tel, 10 email, as mapped in
        /// Button1_Click.
        /// </summary>
        protected TextBox TextBox1;
        protected Label Label5;
        protected TextBox TextBox2;
        /// <summary>
        /// The RequiredFieldValidator controls are checked together by Page.Validate in
        /// Button1_Click, and any one failing stops the whole save.
        /// </summary>
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Label Label11;
        protected TextBox TextBox7;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected Label Label6;
        protected TextBox TextBox3;
        protected Label Label7;
        protected TextBox TextBox4;
        protected RequiredFieldValidator RequiredFieldValidator6;
        protected Label Label12;
        protected TextBox TextBox8;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Label Label8;
        protected TextBox TextBox5;
        protected RequiredFieldValidator RequiredFieldValidator7;
        protected Label Label13;
        protected TextBox TextBox9;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected Label Label9;
        /// <summary>
        /// DropDownList1's selected value is converted to an int and stored as stat, so its values
        /// must be numeric country ids from the staty table.
        /// </summary>
        protected DropDownList DropDownList1;
        protected Label Label10;
        protected TextBox TextBox6;
        protected RequiredFieldValidator RequiredFieldValidator8;
        protected Label Label14;
        protected TextBox TextBox10;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected Label Label15;
        protected Label Label16;
        protected Label Label17;
        /// <summary>
        /// TextBox11 to TextBox17 feed the fa-prefixed block: 11 fafirma, 12 faulice, 15 facp, 16
        /// famesto, 13 fapsc, 14 faico, 17 fadic.
        /// </summary>
        protected TextBox TextBox11;
        protected Label Label18;
        protected TextBox TextBox12;
        protected Label Label21;
        protected TextBox TextBox15;
        protected Label Label19;
        protected TextBox TextBox13;
        protected Label Label23;
        protected TextBox TextBox16;
        protected Label Label28;
        /// <summary>
        /// DropDownList2 supplies fastat the same way DropDownList1 supplies stat, and is bound
        /// from the same staty table.
        /// </summary>
        protected DropDownList DropDownList2;
        protected Label Label20;
        protected TextBox TextBox14;
        protected Label Label22;
        protected TextBox TextBox17;
        protected Label Label24;
        /// <summary>
        /// RadioButton1 checked gives typdoruceni 1. Any other state, including RadioButton2
        /// checked or neither checked, gives 0.
        /// </summary>
        protected RadioButton RadioButton1;
        protected RadioButton RadioButton2;
        protected Label Label25;
        protected Label Label26;
        /// <summary>
        /// RadioButton3 maps to zpusobplatby 1 and RadioButton5 to 3. With neither checked the
        /// value stays at its default of 1.
        /// </summary>
        protected RadioButton RadioButton3;
        protected RadioButton RadioButton5;
        protected Label Label27;
        protected Button Button1;
        /// <summary>
        /// These four commands are attached to sqlDataAdapter1 but are used as general-purpose
        /// commands. Their CommandText is overwritten at run time, so the text set in
        /// InitializeComponent holds only until the first change.
        /// </summary>
        protected SqlCommand sqlSelectCommand1;
        protected SqlCommand sqlInsertCommand1;
        protected SqlCommand sqlUpdateCommand1;
        protected SqlCommand sqlDeleteCommand1;
        /// <summary>
        /// Shared by both handlers. PageLoad fills through it, then both methods run scalar queries
        /// and the order update on its SelectCommand and UpdateCommand objects directly.
        /// </summary>
        protected SqlDataAdapter sqlDataAdapter1;
        /// <summary>
        /// Holds the staty table, columns nazev and id (int), which is the data the country
        /// dropdowns bind to.
        /// </summary>
        protected DataSet dataSet1;
        protected DataTable dataTable1;
        protected DataColumn dataColumn1;
        protected DataColumn dataColumn2;

        /// <summary>
        /// Captions and dropdown items are loaded only on the first request. On postbacks they must
        /// survive through view state, since PageLoad does not run again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
              PageLoad();
        }
        /// <summary>
        /// Runs all queries on one connection inside a single try. An exception at any step logs it
        /// and leaves every later caption at its markup default, while the page still renders.
        /// </summary>
        void PageLoad()
        {

            // The cast and db.Open() run before the try, so a missing session object or a failed
            // open is not caught or logged here.
            using (SqlConnection myConn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try
                {
                    // Parameters are cleared before the fill because the select command object is
                    // the same one later loaded with @id and @language.
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Connection = myConn;
                    // The fill must come first, while the command still holds the staty query from
                    // InitializeComponent. The following lines replace the CommandText, and a fill
                    // after them would not load the countries.
                    sqlDataAdapter1.Fill(dataSet1, "staty");
                    // DataBind here picks up the rows just filled into dataSet1's staty table for
                    // both lists.
                    DropDownList1.DataBind();
                    DropDownList2.DataBind();
                    // From here the select command becomes a scalar text lookup. Each block clears
                    // the parameters, sets a text id and the session language, and writes the
                    // single returned value into one control.
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // If func_get_text returns no row, ExecuteScalar gives null and ToString
                    // throws. The catch below then ends the caption loading for all remaining
                    // controls.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 149);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 150);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 102);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 103);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label4.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 104);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label5.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 105);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label6.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 106);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label7.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 107);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label8.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 108);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label9.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 109);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label10.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 110);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label11.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 111);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label12.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 112);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label13.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 113);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label14.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 151);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label15.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 115);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label16.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // Ids 105, 106, 107, 108, 111 and 112 are fetched a second time for Label17,
                    // Label18, Label19, Label28, Label21 and Label23. The captions of the second
                    // address block therefore match those of the first.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 105);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label17.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 106);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label18.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

              
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 107);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label19.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 108);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label28.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 116);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label20.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 111);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label21.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 117);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label22.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 112);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label23.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 152);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label24.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 153);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    // Radio buttons and the submit button get their Text from the same lookup, so
                    // their visible wording comes from the database too.
                    RadioButton1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 154);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    RadioButton2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 155);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label25.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 156);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Label26.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 157);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    RadioButton3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 158);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    RadioButton5.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 161);
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                    Button1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                }
                catch (Exception ex)
                {
                    // Logs the failure. No message is shown to the visitor.
                    App_Code.Error.Log(ex);
                }
            }
        }
        

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent must run before base.OnInit so the adapter, commands and dataSet1
        /// exist before Page_Load uses them.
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
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
            this.dataSet1 = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = "SELECT [id] ,[nazev] " +
                " FROM [dbo].[staty]";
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
            this.dataTable1});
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
            this.dataColumn1.Caption = "nazev";
            this.dataColumn1.ColumnName = "nazev";
            // 
            // dataColumn2
            // 
            this.dataColumn2.Caption = "id";
            this.dataColumn2.ColumnName = "id";
            this.dataColumn2.DataType = typeof(int);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();

        }
        #endregion

        /// <summary>
        /// Finalizes the basket of the current session as an order, e-mails the shop and clears the
        /// basket. The confirmation message follows only when every step succeeded; a failure ends on
        /// the error page.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Validate runs every validator on the page, and IsValid is meaningful only after that
            // call. When it is false nothing is written and the form is shown again with the
            // validator messages.
            Page.Validate();
            if(Page.IsValid)
            {
                // typ becomes typdoruceni. Example: RadioButton1 checked gives 1; RadioButton2
                // checked gives 0.
                int typ = 1;
                if (RadioButton1.Checked == true) 
                {
                    typ = 1;
                }
               else
               {
                    typ = 0;
               }
                // Later checks win: if RadioButton3 and RadioButton5 were both checked, payment
                // ends as 3.
                int payment=1;
                if (RadioButton3.Checked==true)
                    payment = 1;
                if (RadioButton5.Checked == true)
                    payment = 3;
                // Stays 0 only until the lookup below. It is used afterwards only in the mail
                // subject.
                int ordernum = 0;
                // As in PageLoad, the session cast and connection open run outside the try. Unlike
                // later failures, a failure here skips the error-page redirect.
                using (SqlConnection myConn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
                {
                    try
                    {
                        // UpdateCommand is borrowed for a plain SELECT. Its parameters and
                        // connection are reset before the CommandText is replaced.
                        sqlDataAdapter1.UpdateCommand.Parameters.Clear();
                        sqlDataAdapter1.UpdateCommand.Connection = myConn;
                        sqlDataAdapter1.UpdateCommand.CommandText = "SELECT [id] FROM [dbo].[orders]where state=1 and session=@session";
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@session", SqlDbType.NVarChar);
                        sqlDataAdapter1.UpdateCommand.Parameters["@session"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID;
                        // Expects exactly one open order (state 1) for this session. With no row,
                        // ExecuteScalar yields null and ToString throws. The outer catch then logs
                        // the error and shows the error page; no mail is sent and the basket is not
                        // cleared.
                        ordernum = int.Parse(sqlDataAdapter1.UpdateCommand.ExecuteScalar().ToString());
                        // Cleared because the UPDATE below adds its own @session along with all
                        // the other parameters.
                        sqlDataAdapter1.UpdateCommand.Parameters.Clear();

                        // The same WHERE clause as the lookup picks the order. Setting state to 2
                        // means a second submit of this form no longer finds a state-1 order, so
                        // it fails at the ExecuteScalar above.
                        sqlDataAdapter1.UpdateCommand.CommandText = "UPDATE orders SET state = 2, typdoruceni = @typdoruceni, zpusobplatby = @zpusobplatby, session = @session, titul = @titul, userfirstname = @userfirstname, userlastname = @userlastname, firma = @firma, ulice = @ulice, cp = @cp, mesto = @mesto, psc = @psc, stat = @stat, tel = @tel, email = @email, fafirma = @fafirma, faulice = @faulice, facp = @facp, famesto = @famesto, fapsc = @fapsc, fastat = @fastat, faico = @faico, fadic = @fadic WHERE (state = 1) AND (session = @session)";

                        // typ and payment are boxed ints. The parameter types are inferred from
                        // the values, while the text fields are sent as strings, empty when left
                        // blank.
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@typdoruceni", typ);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@zpusobplatby", payment);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@session", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@titul", TextBox1.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@idUser", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).id);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@userfirstname", TextBox2.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@userlastname", TextBox7.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@firma", TextBox3.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@ulice", TextBox4.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@cp", TextBox8.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@mesto", TextBox9.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@psc", TextBox5.Text);
                        // The delivery and billing country are sent as the chosen country's id.
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@stat", Convert.ToInt32(DropDownList1.SelectedValue));
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@tel", TextBox6.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@email", TextBox10.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@fafirma", TextBox11.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@faulice", TextBox12.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@facp", TextBox15.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@famesto", TextBox16.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@fapsc", TextBox13.Text);
                        // Convert.ToInt32 throws on an empty or non-numeric SelectedValue. That
                        // happens before ExecuteNonQuery, so the order stays in state 1.
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@fastat", Convert.ToInt32(DropDownList2.SelectedValue));
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@faico", TextBox14.Text);
                        sqlDataAdapter1.UpdateCommand.Parameters.Add("@fadic", TextBox17.Text);                        
                        // No transaction wraps this call. Once it returns, the order is in state 2
                        // even if the text lookups or the mail that follow fail and the visitor
                        // lands on the error page.
                        sqlDataAdapter1.UpdateCommand.ExecuteNonQuery();

                        // The select command still carries PageLoad's settings only on this page
                        // object, so connection, type and text are all set again before the two
                        // mail text lookups.
                        sqlDataAdapter1.SelectCommand.Parameters.Clear();
                        sqlDataAdapter1.SelectCommand.Connection = myConn;

                                sqlDataAdapter1.SelectCommand.Parameters.Clear();
                                sqlDataAdapter1.SelectCommand.CommandType = System.Data.CommandType.Text;
                                sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                                sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 3000);
                                sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
                                string predmet = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                                sqlDataAdapter1.SelectCommand.Parameters.Clear();
                                sqlDataAdapter1.SelectCommand.CommandType = System.Data.CommandType.Text;
                                sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                                sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 3001);
                                sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);

                                // Text 3001 becomes the mail body as returned, for the session
                                // language.
                                string mailtext = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                                // Sender and recipient are both application.emailfrom, so the
                                // message goes to that one address.
                                MailMessage msg = new MailMessage(((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailfrom, ((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailfrom);
                                // Example: ordernum 42, user id 7, TextBox2 "Jan" and TextBox7
                                // "Novak" give "Objednavka c.:42od zakaznika ID: 7 , jmeno : Jan
                                // Novak".
                                msg.Subject = "Objednavka c.:" + ordernum + "od zakaznika ID: " + ((App_Code.Uzivatel)Page.Session["Uzivatel"]).id + " , jmeno : " + TextBox2.Text + " " + TextBox7.Text;
                                msg.Body = mailtext;
                          
                                // Only HttpException is caught here. Any other exception from
                                // creating the client, setting credentials or Send reaches the
                                // outer catch and skips the basket reset below.
                                try
                                {
                                    // The server name and credentials come from the application
                                    // settings held by the session user object.
                                    SmtpClient smtpClient = new SmtpClient(((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.emailserver);
                                    smtpClient.Credentials = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).application.SMTPCredentials;
                                    smtpClient.Send(msg);
    
                                }
                                catch (HttpException eex)
                                {
                                    // After a caught HttpException the flow goes on to the basket
                                    // reset and the confirmation redirect as if the mail had been
                                    // sent.
                                    App_Code.Error.Log(eex);
                                }
                                ((App_Code.Uzivatel)Page.Session["Uzivatel"]).kosik.idIndent = 0;
                                ((App_Code.Uzivatel)Page.Session["Uzivatel"]).kosik.pocetpolozek = 0;

                            }
                            
                            
                               
                    catch (Exception ex)
                    {
                        // The visitor sees the error page with the logged message, not the
                        // confirmation.
                        App_Code.Error.Log(ex);
                        // The redirect is issued inside the catch, so its ending of the request is
                        // not caught again. The confirmation redirect after the using block is
                        // never reached on this path.
                        Response.Redirect("WebFormError.aspx");
                    }

                }
                // The redirect is outside the try: Response.Redirect ends the request by
                // throwing, which the catch-all would otherwise take for a failure.
                Response.Redirect("Msg.aspx?idmsg=64");
            }
        }
    }
}
