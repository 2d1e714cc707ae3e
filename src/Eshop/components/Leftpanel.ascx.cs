/*
 * Search and filter panel shown beside the product pages. Page_Load shows the section checkbox
 * only on the section page. On the first request, PageLoad fills the labels with text in the
 * visitor's language and binds the section drop-down. The event handlers store the search and
 * price filters on the session's Uzivatel object. They then either Server.Transfer to sekce.aspx
 * with an operation code or, on the section page itself, write a SQL string into
 * WebFormSekce.sqlcmd and call its PageLoad. Each step first checks the two range validators
 * through PageIsValid.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Eshop.components
{
    
    public class Leftpanel : System.Web.UI.UserControl
    {
        
        protected System.Web.UI.WebControls.TextBox TextBox1;
        
        protected System.Web.UI.WebControls.TextBox TextBox5;
        
        /// <summary>
        /// Built in InitializeComponent with the articlestylpouziti table; PageLoad adds a sekce
        /// table to it when it fills the section list.
        /// </summary>
        protected System.Data.DataSet dataSet1;
        
        protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
        
        protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
        
        protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
        
        protected System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
        
        protected System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
        
        protected System.Data.SqlClient.SqlConnection sqlConnection1;
        
        protected System.Data.DataTable dataTable1;
        
        protected System.Data.DataColumn dataColumn1;
        
        protected System.Data.DataColumn dataColumn2;
        
        protected System.Web.UI.WebControls.Label Label1;
        
        protected System.Web.UI.WebControls.TextBox TBSearch;
        
        protected System.Web.UI.WebControls.ImageButton ImageButton1;
        
        protected System.Web.UI.WebControls.CheckBox CheckBox1;
        
        protected System.Web.UI.WebControls.Label Label2;
        
        protected System.Web.UI.WebControls.Repeater Repeater1;
        
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        
        protected System.Web.UI.WebControls.Label Label3;
        
        protected System.Web.UI.WebControls.Label Label4;
        
        protected System.Web.UI.WebControls.DropDownList DropDownList1;
        
        protected System.Web.UI.WebControls.Label Label5;
        
        protected System.Web.UI.WebControls.TextBox TextBoxCenaod;
        
        protected System.Web.UI.WebControls.TextBox TextBoxCenado;
        
        protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
        
        protected System.Web.UI.WebControls.RangeValidator RangeValidator2;
        
        public void Page_Load(object sender, System.EventArgs e)
        {
            this.CheckBox1.Visible = false;
            // ASP.NET compiles each .aspx into a class derived from its code-behind class, so
            // BaseType.Name is the code-behind name, such as Migrated_WebFormSekce.
            string pageClass = this.Page.GetType().BaseType.Name;
            // Only the Migrated_WebFormSekce case changes anything. Every other page keeps the
            // checkbox hidden from the line above.
            switch (pageClass)
            {
                case "Default":
                    break;
                case "WebFormKosik":
                    break;
                case "Migrated_WebFormSekce":
                    this.CheckBox1.Visible = true;
                    break;
                default:
                    break;
            }

            // Runs only on the first request. On postbacks the label texts and list items set here
            // come back from view state, and the event handlers act on them.
            if (!this.IsPostBack)
                this.PageLoad();
        }
        
        private void PageLoad()
        {
            // The validators are checked here too, so the panel is filled only when both range
            // validators accept the current text box values.
            if (PageIsValid())
            {
                using (SqlConnection con = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).db.Open())
                {
                    this.sqlDataAdapter1.SelectCommand.Connection = con;

                    // We want to use the same SqlCommand
                    // object, so we first must call the
                    // Parameters.Clear() method to remove
                    // the existing SqlParameters.
                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();

                    if (this.CheckBox1.Checked)
                    {
                        this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT * FROM article WHERE (name LIKE '%@text%') AND (popis LIKE '%@text%') AND sekce = @sekce";
                        this.sqlDataAdapter1.SelectCommand.Parameters.Add("@sekce", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                    }
                    else
                    {
                        this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT * FROM article WHERE (name LIKE '%@text%') AND (popis LIKE '%@text%')";
                    }
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@text", this.TBSearch.Text);

                    // IDs of the texts for the search labels and the checkbox
                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // Each text is one row from func_get_text for a fixed id and the session
                    // language: 25 for Label1, 28 for CheckBox1, 29 for Label2, 30 for Label3, 47
                    // for Label4 and 32 for Label5.
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 25);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                    this.Label1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    // Parameters.Add appends, so the collection is cleared before @id and
                    // @language are added again for the next text.
                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 28);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                    this.CheckBox1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 29);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                    this.Label2.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 30);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                    this.Label3.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 47);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                    this.Label4.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 32);
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);
                    this.Label5.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

                    // Cleared so the section query below carries only its own @language parameter.
                    this.sqlDataAdapter1.SelectCommand.Parameters.Clear();

                    // Send dataset with thematical names
                    this.sqlDataAdapter1.SelectCommand.CommandType = CommandType.Text;
                    // Returns a fixed row with id -1 named 'Vše' plus one row per section that has
                    // articles in the session language. max(texty.text) gives each grouped id a
                    // single name. ORDER BY applies to the whole union, so the -1 row is sorted by
                    // its name along with the others.
                    this.sqlDataAdapter1.SelectCommand.CommandText = "select -1 as id, 'Vše' as nazev union SELECT article_sekce.id, max(texty.text) AS nazev FROM article INNER JOIN article_sekce ON article.sekce = article_sekce.id AND article.language = article_sekce.idlanguage INNER JOIN texty ON article_sekce.idTexty = texty.id AND article_sekce.idlanguage = texty.language  where idlanguage=@language group by article_sekce.id order by nazev";
                    this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).language);

                    // Fill creates or refills a table named sekce in dataSet1, because the
                    // adapter's mapping covers only the source name Table.
                    this.sqlDataAdapter1.Fill(this.dataSet1, "sekce");
                    this.DropDownList1.DataBind();
                    // Preselects the section stored on the session. A DropDownList throws when
                    // SelectedValue names a value that none of its items has, so idSection must be
                    // -1 or an id returned by the query.
                    this.DropDownList1.SelectedValue = ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString();
                }
            }
        }
        
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            // InitializeComponent must run first, because Page_Load and the handlers use the
            // adapter and dataset it creates.
            base.OnInit(e);
        }
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Leftpanel));
            this.dataSet1 = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
            this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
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
            this.dataTable1.TableName = "articlestylpouziti";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "id";
            this.dataColumn1.DataType = typeof(int);
            this.dataColumn1.ReadOnly = true;
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "nazev";
            this.dataColumn2.ReadOnly = true;
            // 
            // sqlDataAdapter1
            // 
            this.sqlDataAdapter1.DeleteCommand = this.sqlDeleteCommand1;
            this.sqlDataAdapter1.InsertCommand = this.sqlInsertCommand1;
            this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
            this.sqlDataAdapter1.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "akce", new System.Data.Common.DataColumnMapping[] {
                                                                                                                    new System.Data.Common.DataColumnMapping("id", "id"),
                                                                                                                    new System.Data.Common.DataColumnMapping("name", "name"),
                                                                                                                    new System.Data.Common.DataColumnMapping("body", "body"),
                                                                                                                    new System.Data.Common.DataColumnMapping("startdate", "startdate"),
                                                                                                                    new System.Data.Common.DataColumnMapping("enddate", "enddate")})});
            this.sqlDataAdapter1.UpdateCommand = this.sqlUpdateCommand1;
            // 
            // sqlDeleteCommand1
            // 
            this.sqlDeleteCommand1.CommandText = @"DELETE FROM dbo.akce WHERE (id = @Original_id) AND (enddate = @Original_enddate) AND (name = @Original_name) AND (startdate = @Original_startdate)";
            this.sqlDeleteCommand1.Connection = this.sqlConnection1;
            this.sqlDeleteCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
            new System.Data.SqlClient.SqlParameter("@Original_id", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "id", System.Data.DataRowVersion.Original, null),
            new System.Data.SqlClient.SqlParameter("@Original_enddate", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "enddate", System.Data.DataRowVersion.Original, null),
            new System.Data.SqlClient.SqlParameter("@Original_name", System.Data.SqlDbType.NVarChar, 255, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "name", System.Data.DataRowVersion.Original, null),
            new System.Data.SqlClient.SqlParameter("@Original_startdate", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "startdate", System.Data.DataRowVersion.Original, null)});
            // 
            // sqlConnection1
            // 
            this.sqlConnection1.ConnectionString = ((string)(configurationAppSettings.GetValue("ConnectionString", typeof(string))));
            this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
            // 
            // sqlInsertCommand1
            // 
            this.sqlInsertCommand1.CommandText = @"INSERT INTO dbo.akce(id, name, body, startdate, enddate) VALUES (@id, @name, @body, @startdate, @enddate); SELECT id, name, body, startdate, enddate FROM dbo.akce WHERE (id = @id)";
            this.sqlInsertCommand1.Connection = this.sqlConnection1;
            this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
            new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 4, "id"),
            new System.Data.SqlClient.SqlParameter("@name", System.Data.SqlDbType.NVarChar, 255, "name"),
            new System.Data.SqlClient.SqlParameter("@body", System.Data.SqlDbType.NVarChar, 1073741823, "body"),
            new System.Data.SqlClient.SqlParameter("@startdate", System.Data.SqlDbType.DateTime, 8, "startdate"),
            new System.Data.SqlClient.SqlParameter("@enddate", System.Data.SqlDbType.DateTime, 8, "enddate")});
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = "SELECT id, name, body, startdate, enddate FROM dbo.akce";
            this.sqlSelectCommand1.Connection = this.sqlConnection1;
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();

        }

        /// <summary>
        /// Calls Validate on both validators itself, so it works without a page-wide validation. A
        /// RangeValidator treats empty input as valid, so empty price boxes pass.
        /// </summary>
        private bool PageIsValid()
        {
            RangeValidator1.Validate();
            RangeValidator2.Validate();
            return (RangeValidator1.IsValid && RangeValidator2.IsValid);
        }

        /// <summary>
        /// Runs a search. It first resets the section filter and both price limits on the session
        /// to 0, and the drop-down and price boxes to match. Off the section page it transfers
        /// there with the search text; on it, it builds the article query itself.
        /// </summary>
        protected void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (PageIsValid())
            {
                //0 vše a normali v repeateru seradit
                ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).filternasekci = 0;
                ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).cenaod = 0;
                ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).cenado = 0;
                this.DropDownList1.SelectedIndex = 0;
                this.TextBoxCenaod.Text = "0";
                this.TextBoxCenado.Text = "0";

                // Compares the last 10 characters of the path, exactly the length of "Sekce.aspx",
                // and the comparison is case-sensitive. For example, /WebFormSekce.aspx matches,
                // but a path ending in sekce.aspx does not.
                if (this.Page.Request.Path.Substring(this.Page.Request.Path.Length - 10) != "Sekce.aspx")
                {
                    // Server.Transfer ends the current request, so the WebFormSekce cast and
                    // PageLoad call after this branch run only when the current page is the
                    // section page.
                    Server.Transfer("Sekce.aspx?operation=5&searchstr=" + Server.UrlEncode(this.TBSearch.Text) + "&sekce=" + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString());
                }
                else
                {
                    bool usesection = this.CheckBox1.Checked;
                    ((WebFormSekce)this.Page).sqlcmd = "SELECT distinct popis,cena,name,dph,jednotka,name as nazev,REPLACE(lower(image),'imagesdata\\','imagesData\\small\\') as image,id,idsekce FROM dbo.view_get_articles WHERE (language = @language)";

                    // Single quotes are doubled because the text is spliced into quoted LIKE
                    // literals. For example, O'Neil becomes O''Neil and stays inside its quotes.
                    string searchstr = TBSearch.Text.Replace("'", "''");

                    // When the checkbox is ticked, the results are limited to the section stored
                    // on the session.
                    if (usesection)
                    { //checkbox zaskrtly
                        ((WebFormSekce)this.Page).sqlcmd += " and (idsekce = " + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString() + ")";
                    }
                    // Empty search text adds no name filter. Otherwise a row matches when either
                    // column contains the text; for example, abc appends " and ((name like'%abc%'
                    // or popis like '%abc%'))".
                    if (searchstr.Length > 0)
                    { //pokud je co hledat
                        ((WebFormSekce)this.Page).sqlcmd = ((WebFormSekce)this.Page).sqlcmd + " and ((name like'" + "%" + searchstr + "%'" + " or popis like '" + "%" + searchstr + "%'" + "))";
                    }
                }
                ((WebFormSekce)this.Page).PageLoad();
            }
        }

        /// <summary>
        /// Changing the section stores it on the session and transfers to sekce.aspx. The -1 value,
        /// the 'Vše' row, uses operation 666 and resets filternasekci to 0. Any other section uses
        /// operation 6 and stores filternasekci as the list position, not the id. For example, the
        /// third item with value 7 gives idSection 7 and filternasekci 2.
        /// </summary>
        protected void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (PageIsValid())
            {
                if (int.Parse(this.DropDownList1.SelectedItem.Value) == -1)
                {
                    ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection = int.Parse(this.DropDownList1.SelectedValue);
                    ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).filternasekci = 0;

                    Server.Transfer("sekce.aspx?operation=666" + "&sekce=" + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString());
                }
                else
                {
                    ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection = int.Parse(this.DropDownList1.SelectedValue);
                    ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).filternasekci = this.DropDownList1.SelectedIndex;

                    Server.Transfer("sekce.aspx?operation=6" + "&sekce=" + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString());
                }
            }
        }

        /// <summary>
        /// Stores a new lower price limit, parsed with Convert.ToDecimal in the current culture.
        /// Off the section page it transfers there with operation 6. When the box is emptied, the
        /// stored limit is left as it was and operation 668 is used; on the section page nothing
        /// more happens here.
        /// </summary>
        protected void TextBoxCenaod_TextChanged(object sender, System.EventArgs e)
        {
            if (PageIsValid())
            {
                // The last 10 characters of the path are lowercased, so unlike the search button
                // this check matches Sekce.aspx in any letter case.
                string pageName = this.Page.Request.Url.LocalPath.Substring(this.Page.Request.Url.LocalPath.Length - 10, 10).ToLower();
                if (this.TextBoxCenaod.Text.Length>0)
                {
                    ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).cenaod = System.Convert.ToDecimal(this.TextBoxCenaod.Text);

                    if (pageName != "sekce.aspx")
                        Server.Transfer("sekce.aspx?operation=6" + "&sekce=" + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString());
                }
                else
                {
                    if (pageName != "sekce.aspx")
                        Server.Transfer("sekce.aspx?operation=668" + "&sekce=" + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString());
                }
            }
        }

        /// <summary>
        /// Mirrors the lower-limit handler for the upper limit cenado, using operation 669 when the
        /// box is emptied.
        /// </summary>
        protected void TextBoxCenado_TextChanged(object sender, System.EventArgs e)
        {
            if (PageIsValid())
            {
                string pageName = this.Page.Request.Url.LocalPath.Substring(this.Page.Request.Url.LocalPath.Length - 10, 10).ToLower();
                if (this.TextBoxCenado.Text.Length > 0)
                {
                    ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).cenado = System.Convert.ToDecimal(this.TextBoxCenado.Text);

                    if (pageName != "sekce.aspx")
                        Server.Transfer("sekce.aspx?operation=6" + "&sekce=" + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString());
                }
                else
                {
                    if (pageName != "sekce.aspx")
                        Server.Transfer("sekce.aspx?operation=669" + "&sekce=" + ((Eshop.App_Code.Uzivatel)this.Page.Session["Uzivatel"]).idSection.ToString());
                }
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
