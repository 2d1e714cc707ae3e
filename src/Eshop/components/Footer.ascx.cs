/*
 * Fills the footer's links and label with text in the visitor's language. OnInit calls
 * InitializeComponent, which builds the adapter, its commands and a connection string read from
 * the ConnectionString app setting. Page_Load then takes a connection from the session's Uzivatel
 * db, fills dataSet11 with the texty rows, and reuses the adapter's select command to call
 * func_get_text once per fixed text id. Every step reads Session["Uzivatel"], so that entry must
 * hold an Uzivatel; when it is missing, the cast gives null and the first member access throws.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace Eshop.components
{

    public class Footer : System.Web.UI.UserControl
    {

        /// <summary>
        /// Gets its connection string in InitializeComponent, but Page_Load points the select
        /// command at the connection from the session's db instead.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1;

        protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;

        protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;

        protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;

        /// <summary>
        /// Public, and replaced with a new DataSet on every Page_Load, so rows from earlier loads
        /// never pile up in it.
        /// </summary>
        public System.Data.DataSet dataSet11;

        protected System.Web.UI.WebControls.Image Image1;

        protected System.Web.UI.WebControls.HyperLink HyperLink1;

        protected System.Web.UI.WebControls.HyperLink HyperLink2;

        protected System.Web.UI.WebControls.HyperLink HyperLink3;

        protected System.Web.UI.WebControls.HyperLink HyperLink4;

        protected System.Web.UI.WebControls.HyperLink HyperLink5;

        protected System.Web.UI.WebControls.HyperLink HyperLink6;

        protected System.Web.UI.WebControls.HyperLink Hyperlink8;

        protected System.Web.UI.WebControls.Label Label2;

        protected System.Web.UI.WebControls.HyperLink HyperLink7;

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();

            this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
            this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
            // 
            // sqlConnection1
            // 
            this.sqlConnection1.ConnectionString = ((string)(configurationAppSettings.GetValue("ConnectionString", typeof(string))));
            // 
            // sqlDataAdapter1
            // 
            this.sqlDataAdapter1.InsertCommand = this.sqlInsertCommand1;
            this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
            this.sqlDataAdapter1.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "texty", new System.Data.Common.DataColumnMapping[] {
                                                                                                                    new System.Data.Common.DataColumnMapping("id", "id"),
                                                                                                                    new System.Data.Common.DataColumnMapping("text", "text"),
                                                                                                                    new System.Data.Common.DataColumnMapping("language", "language")})});
            // 
            // sqlInsertCommand1
            // 
            this.sqlInsertCommand1.CommandText = "INSERT INTO dbo.texty(text, language) VALUES (@text, @language); SELECT id, text, " +
                "language FROM dbo.texty";
            this.sqlInsertCommand1.Connection = this.sqlConnection1;
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@text", System.Data.SqlDbType.NVarChar, 255, "text"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@language", System.Data.SqlDbType.Int, 4, "language"));
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = "SELECT id, text, language FROM dbo.texty";
            this.sqlSelectCommand1.Connection = this.sqlConnection1;

        }

        public void Page_Load(object sender, System.EventArgs e)
        {
            // The using block disposes the connection when the texts are loaded, including when a
            // query throws part-way.
            using (SqlConnection con = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).db.Open())
            {
                this.dataSet11 = new System.Data.DataSet();
                this.sqlDataAdapter1.SelectCommand.Connection = con;
                // The only table mapping is for source name Table, so these rows go into a table
                // named Preklad.
                this.sqlDataAdapter1.Fill(this.dataSet11, "Preklad");
                // The same command is reused for the scalar calls, so the old parameters are
                // dropped before @id and @language are added.
                this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 1);
                this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                // ExecuteScalar runs on the open session connection set above. A SQL NULL comes
                // back as DBNull, whose ToString is the empty string, so a missing translation
                // shows as an empty link.
                this.HyperLink1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                // From here on only the parameter values change. The command text and the two
                // parameter objects added above stay in place.
                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 2;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.HyperLink2.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 3;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.HyperLink3.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 4;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.HyperLink4.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 5;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.HyperLink5.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 6;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.HyperLink6.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                // The ids are not in sequence: HyperLink7 uses 11, Hyperlink8 uses 34 and Label2
                // uses 12.
                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 11;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.HyperLink7.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 34;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.Hyperlink8.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                this.sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 12;
                this.sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language;
                this.Label2.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                // Hyperlink8's text is fetched on every load, but the link shows only when
                // blnSprava is true.
                this.Hyperlink8.Visible = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).blnSprava;
            }
        }

        #region Properties

        /// <summary>
        /// Returns null when the context profile is not a DefaultProfile.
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
        #endregion
    }
}
