/*
 * Builds and shows one catalogue page of articles (product rows) for a section or a search, with
 * the section's header texts in three labels. Page_Load first fills the labels from the session
 * user's language and section. On the first request it appends WHERE fragments to the shared
 * sqlcmd string, chosen by the numeric "operation" query value, and then calls PageLoad. PageLoad
 * runs that query into the "sekce" table, binds DataGrid1, and stores the filled table in the
 * session. On postbacks, the sort and item-command handlers reuse that stored table instead of
 * querying again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Eshop
{
    /// <summary>
    /// Page behind the catalogue grid. Every query goes through the SelectCommand or InsertCommand
    /// of sqlDataAdapter1, on a connection opened from the db object of the Uzivatel held in
    /// Session["Uzivatel"]. Any request without that session entry fails at the first cast.
    /// </summary>
    public class Migrated_WebFormSekce : Eshop.WebFormSekce
    {
        /// <summary>
        /// Gets its connection string from the "ConnectionString" app setting in
        /// InitializeComponent. The code shown runs its queries on connections from the session
        /// user's db instead.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1;
	    protected System.Data.DataSet dataSet1;
	    protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
	    protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
	    protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
	    protected System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
	    protected System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
	    /// <summary>
	    /// Set up in InitializeComponent as the table named "sekce" with seven declared columns.
	    /// dataView1 wraps it, and PageLoad refills it and hands it to the session.
	    /// </summary>
	    protected System.Data.DataTable dataTable1;
	    protected System.Data.DataColumn dataColumn1;
	    protected System.Data.DataColumn dataColumn2;
	    protected System.Data.DataColumn dataColumn3;
	    protected System.Data.DataColumn dataColumn4;
	    protected System.Data.DataColumn dataColumn5;
	    protected System.Data.DataColumn dataColumn6;
	    protected System.Data.DataColumn dataColumn7;
	    protected System.Data.DataView dataView1;
	    protected System.Web.UI.WebControls.Label Label1;
	    protected System.Web.UI.WebControls.Label Label2;
	    protected System.Web.UI.WebControls.Label Label3;
	    protected System.Web.UI.WebControls.DataGrid DataGrid1;

        private string searchPattern;

        public override void Page_Load(object sender, System.EventArgs e)
        {
            // The using block closes this connection even when a query inside throws. The catch
            // below only logs, so the page goes on rendering.
            using (SqlConnection con = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try
                {
                    sqlDataAdapter1.SelectCommand.Connection = con;
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // The text id is a fixed constant; only the language comes from the user.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 47).Value =47;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    this.Label1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    if (Request.QueryString["sekce"] != null)
                    {
                        // A section counts as chosen when the session idSection is above -1.
                        // Otherwise both the header query and the article query filter by language
                        // alone.
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection > -1)
                        {
                            // The "sekce" query value must parse as an int. A value such as "abc"
                            // throws FormatException, which the catch below logs, leaving sqlcmd
                            // and Label2 as they were.
                            sqlDataAdapter1.SelectCommand.Parameters.Add("@id", Int32.Parse(Request.QueryString["sekce"].ToString())).Value = Int32.Parse(Request.QueryString["sekce"].ToString());
                            sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                            sqlDataAdapter1.SelectCommand.CommandText = "SELECT texty.text FROM article_sekce INNER JOIN " +
                                "  texty ON article_sekce.idTexty = texty.id AND article_sekce.idlanguage = texty.language WHERE " +
                                " (article_sekce.id = @id and idlanguage=@language)";
                            // Lowercases the stored image path, then rewrites its folder to the
                            // small-image folder. For example, "ImagesData\x.JPG" becomes
                            // "imagesdata\x.jpg" and then "imagesData\small\x.jpg". The section id
                            // is written into the text, while the language stays a parameter bound
                            // later in PageLoad.
                            this.sqlcmd = "SELECT  distinct popis,cena,name,dph,jednotka,name as nazev,popis as pozn,REPLACE(lower(image),'imagesdata\\','imagesData\\small\\') as image,id,idsekce " +
                                "FROM view_get_articles WHERE (" + Int32.Parse(Request.QueryString["sekce"]) + "=idsekce and language = @language)";
                        }
                        else
                        {
                            sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                            sqlDataAdapter1.SelectCommand.CommandText = "SELECT texty.text FROM article_sekce INNER JOIN " +
                                "  texty ON article_sekce.idTexty = texty.id AND article_sekce.idlanguage = texty.language WHERE " +
                                " (idlanguage=@language)";
                            this.sqlcmd = "SELECT  distinct popis,cena,name,dph,jednotka,name as nazev,popis as pozn,REPLACE(lower(image),'imagesdata\\','imagesData\\small\\') as image,id,idsekce " +
                                "FROM view_get_articles WHERE (language = @language)";
                        }
                    }
                    else
                    {
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection > -1)
                        {
                            sqlDataAdapter1.SelectCommand.Parameters.Add("@id", ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection;
                            sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                            sqlDataAdapter1.SelectCommand.CommandText = "SELECT texty.text FROM article_sekce INNER JOIN " +
                                "  texty ON article_sekce.idTexty = texty.id AND article_sekce.idlanguage = texty.language WHERE " +
                                " (article_sekce.id = @id and idlanguage=@language)";
                            this.sqlcmd = "SELECT  distinct popis,cena,name,dph,jednotka,name as nazev,popis as pozn,REPLACE(lower(image),'imagesdata\\','imagesData\\small\\') as image,id,idsekce " +
                                "FROM view_get_articles WHERE (" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection.ToString() + "=idsekce and language = @language)";
                        }
                        else
                        {
                            sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                            sqlDataAdapter1.SelectCommand.CommandText = "SELECT texty.text FROM article_sekce INNER JOIN " +
                                "  texty ON article_sekce.idTexty = texty.id AND article_sekce.idlanguage = texty.language WHERE " +
                                " (idlanguage=@language)";
                            this.sqlcmd = "SELECT  distinct popis,cena,name,dph,jednotka,name as nazev,popis as pozn,REPLACE(lower(image),'imagesdata\\','imagesData\\small\\') as image,id,idsekce " +
                                "FROM view_get_articles WHERE (language = @language)";
                        }
                    }
                    // Runs whichever of the four header queries was chosen and keeps the first
                    // column of the first row. The language-only variants have no ORDER BY, so the
                    // row they return is whichever the server yields first.
                    Label2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                }
                catch (System.Exception ex)
                {
                    App_Code.Error.Log(ex);
                }
            }
            // The operation-specific filters are added only on the first request. The "operation"
            // query value must be present and numeric, or the conversion throws before PageLoad is
            // reached.
            if (!IsPostBack)
            {
                int operation = System.Convert.ToInt32(Page.Request.QueryString["operation"].ToString());
                switch (operation)
                {
                    // Selects a section, defaulting to 1 when no "sekce" value is given, and
                    // writes it back to the session. Later requests and the header branch above
                    // then see it as the current section.
                    case 1:
                        idSekce = 1;
                        if (Page.Request.QueryString["sekce"] != null)
                        {
                            idSekce = System.Convert.ToInt32(Page.Request.QueryString["sekce"].ToString());		        
                        }
                        // sqlcmd already ends in a closed WHERE group, so the fragments below are
                        // ANDed onto it. For example, "...WHERE (language = @language)" becomes
                        // "...WHERE (language = @language) and (idsekce = 3)".
                        this.sqlcmd = this.sqlcmd + " and (idsekce = " + (idSekce).ToString() + ")";
                        ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection = idSekce;
                        break;
                    case 5: //hledej podle textu 
                        string searchstr = Page.Request.QueryString["searchstr"].ToString();
                        // Adding 1 maps the "no section" marker to false. An idSection of -1 gives
                        // 0, which is false; 3 gives 4, which is true; and any other value, even
                        // -2 giving -1, is true.
                        bool usesection = System.Convert.ToBoolean(((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection+1);
                        if (usesection)
                        {
                            this.sqlcmd = this.sqlcmd + " and (idsekce = " + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection.ToString() + ")";		        
                        }
                        if (searchstr.Length > 0)
                        {
                            sqlcmd = sqlcmd + " and ((name like @searchstr or popis like @searchstr))";
                            // The search text is wrapped for a contains match on both name and
                            // popis. For example, "lamp" becomes "%lamp%". An empty string adds no
                            // clause at all.
                            searchPattern = "%" + searchstr + "%";
                        }
                        break;
           
                    case 6: //hledej podle ceny
                        // hledej podle cenovy
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod > 0)
                        {
                            // Both bounds are strict and are skipped when zero or negative. With
                            // cenaod 100 and cenado 500, the suffix becomes " and (cena>100)  and
                            // (cena<500) ". Cases 666 and 667 repeat this; 668 applies only the
                            // upper bound and 669 only the lower.
                            this.sqlcmd = this.sqlcmd + " and (cena>" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod.ToString() + ") ";
                        }
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado > 0)
                        {
                            this.sqlcmd = this.sqlcmd + " and (cena<" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado.ToString() + ") ";
                        }
                        break;
                    case 666:
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod > 0)
                        {
                            this.sqlcmd = this.sqlcmd + " and (cena>" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod.ToString() + ") ";
                        }
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado > 0)
                        {
                            this.sqlcmd = this.sqlcmd + " and (cena<" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado.ToString() + ") ";
                        }
                        break;
                    case 667:
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod > 0)
                        {
                            this.sqlcmd = this.sqlcmd + " and (cena>" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod.ToString() + ") ";
                        }
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado > 0)
                        {
                            this.sqlcmd = this.sqlcmd + " and (cena<" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado.ToString() + ") ";
                        }
                        break;
                    case 668:
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado > 0)
                        {
                            this.sqlcmd = this.sqlcmd + " and (cena<" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenado.ToString() + ") ";
                        }
                        break;
                    case 669:
                        if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod > 0)
                        {
                            this.sqlcmd = this.sqlcmd + " and (cena>" + ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).cenaod.ToString() + ") ";
                        }
                        break;
                }
                // PageLoad must run after the switch, because it executes whatever sqlcmd and
                // searchPattern the switch left behind.
                PageLoad();
            }
        }

        public override void PageLoad()
        {
            // A zero idSekce is read as "no section given", and the session's section is used
            // instead. A session value of -1 then makes all three labels hidden below.
            if (idSekce == 0)
            {
                // nebyla specifikovana sekce
                idSekce = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).idSection;
            }
            using (SqlConnection con = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try
                {
                    sqlDataAdapter1.SelectCommand.Connection = con;
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    // Uses the sqlcmd assembled in Page_Load. Only @language, plus @searchstr when
                    // a search pattern exists, are bound here; any ids or price bounds are already
                    // in the text.
                    sqlDataAdapter1.SelectCommand.CommandText = sqlcmd;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                    if (searchPattern != null)
                    {
                        sqlDataAdapter1.SelectCommand.Parameters.Add("@searchstr", SqlDbType.NVarChar).Value = searchPattern;
                    }
                    // Clearing first stops repeated fills from piling rows of earlier queries into
                    // the same table.
                    dataSet1.Tables["sekce"].Clear();
                    sqlDataAdapter1.Fill(dataSet1, "sekce");
                    DataGrid1.DataBind();
                    // Label1 gets the same fixed text as in Page_Load, but only when a positive
                    // section is known; otherwise the label is hidden.
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", 47).Value = 47;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                    if (idSekce > 0)
                    {

                        Label1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    }
                    else
                    {
                        Label1.Visible = false;
                    }
                    // Joins texty twice, once for the section's idTexty and once, as texty_1, for
                    // its popis. Both must exist in the user's language for a row to match.
                    // ExecuteScalar keeps the first row by poradi.
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT      texty.text " +
                        "FROM            article_sekce INNER JOIN " +
                        "                        texty ON article_sekce.idTexty = texty.id INNER JOIN " +
                        "                        texty AS texty_1 ON article_sekce.popis = texty_1.id " +
                        "WHERE        (article_sekce.id = @id) AND (texty.language = @language) AND (texty_1.language = @language) " +
                        "ORDER BY     article_sekce.poradi" ;
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", idSekce).Value = idSekce;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                    if (idSekce > 0)
                    {


                        // If no row matches, ExecuteScalar returns null and ToString throws. The
                        // catch logs it, and Label3 is then neither filled nor hidden.
                        Label2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    }
                    else
                    {
                        Label2.Visible = false;
                    }
                    // Same join as above, but returns the popis text for Label3.
                    sqlDataAdapter1.SelectCommand.CommandText = "SELECT      texty_1.text AS popis " +
                        "FROM            article_sekce INNER JOIN " +
                        "                        texty ON article_sekce.idTexty = texty.id INNER JOIN " +
                        "                        texty AS texty_1 ON article_sekce.popis = texty_1.id " +
                        "WHERE        (article_sekce.id = @id) AND (texty.language = @language) AND (texty_1.language = @language) " +
                        "ORDER BY     article_sekce.poradi" ;
                    sqlDataAdapter1.SelectCommand.Parameters.Clear();
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@id", idSekce).Value = idSekce;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@language", SqlDbType.Int).Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                    if (idSekce > 0)
                    {
                        Label3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
                    }
                    else
                    {
                        Label3.Visible = false;
                    }
                }
                catch (System.Exception ex)
                {
                    App_Code.Error.Log(ex);
                }
            }
       
            ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).DataviewTable = dataView1.Table;
        }

        /// <summary>
        /// Both arguments are ignored: it just reruns PageLoad with the sqlcmd and searchPattern
        /// already held by this instance.
        /// </summary>
        public override void filtruj(string searchstr, bool usesection)
        {
            PageLoad();
        }


        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent has to run before base.OnInit, so the data objects exist and the
        /// grid's sort and item handlers are attached first.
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
            this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
            System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
            this.dataSet1 = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataColumn7 = new System.Data.DataColumn();
            this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
            this.dataView1 = new System.Data.DataView();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView1)).BeginInit();

            this.DataGrid1.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_ItemCommand);
            this.DataGrid1.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.DataGrid1_SortCommand);
            // 
            // sqlConnection1
            // 
            this.sqlConnection1.ConnectionString = ((string)(configurationAppSettings.GetValue("ConnectionString", typeof(string))));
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
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn6,
            this.dataColumn7});
            this.dataTable1.TableName = "sekce";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "image";
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "name";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "cena";
            this.dataColumn3.DataType = typeof(decimal);
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "jednotka";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "mena";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "id";
            this.dataColumn6.DataType = typeof(int);
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "popis";
            // 
            // sqlDataAdapter1
            // 
            this.sqlDataAdapter1.DeleteCommand = this.sqlDeleteCommand1;
            this.sqlDataAdapter1.InsertCommand = this.sqlInsertCommand1;
            this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
            this.sqlDataAdapter1.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "article", new System.Data.Common.DataColumnMapping[] {
            new System.Data.Common.DataColumnMapping("id", "id"),
            new System.Data.Common.DataColumnMapping("name", "name"),
            new System.Data.Common.DataColumnMapping("popis", "popis"),
            new System.Data.Common.DataColumnMapping("cena", "cena"),
            new System.Data.Common.DataColumnMapping("dph", "dph"),
            new System.Data.Common.DataColumnMapping("jednotka", "jednotka"),
            new System.Data.Common.DataColumnMapping("sekce", "sekce"),
            new System.Data.Common.DataColumnMapping("language", "language")})});
            this.sqlDataAdapter1.UpdateCommand = this.sqlUpdateCommand1;
            // 
            // sqlDeleteCommand1
            // 
            this.sqlDeleteCommand1.CommandText = "DELETE FROM dbo.article WHERE (id = @Original_id) AND (language = @Original_lang" +
                "uage) AND (cena = @Original_cena) AND (dph = @Original_dph) AND (jednotka = @Ori" +
                "ginal_jednotka) AND (name = @Original_name) AND (popis = @Original_popis OR @Ori" +
                "ginal_popis IS NULL AND popis IS NULL) AND (sekce = @Original_sekce)";
            this.sqlDeleteCommand1.Connection = this.sqlConnection1;
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_id", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "id", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_language", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "language", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_cena", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(12)), ((System.Byte)(4)), "cena", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_dph", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "dph", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_jednotka", System.Data.SqlDbType.NVarChar, 255, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "jednotka", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_name", System.Data.SqlDbType.NVarChar, 255, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "name", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_popis", System.Data.SqlDbType.NVarChar, 255, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "popis", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_sekce", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "sekce", System.Data.DataRowVersion.Original, null));
            // 
            // sqlInsertCommand1
            // 
            this.sqlInsertCommand1.CommandText = "INSERT INTO dbo.article(id, name, popis, cena, dph, jednotka, sekce, language) V" +
                "ALUES (@id, @name, @popis, @cena, @dph, @jednotka, @sekce, @language); SELECT id" +
                ", name, popis, cena, dph, jednotka, sekce, language FROM dbo.article WHERE (id " +
                "= @id) AND (language = @language)";
            this.sqlInsertCommand1.Connection = this.sqlConnection1;
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 4, "id"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", System.Data.SqlDbType.NVarChar, 255, "name"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@popis", System.Data.SqlDbType.NVarChar, 255, "popis"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@cena", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(12)), ((System.Byte)(4)), "cena", System.Data.DataRowVersion.Current, null));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@dph", System.Data.SqlDbType.Int, 4, "dph"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@jednotka", System.Data.SqlDbType.NVarChar, 255, "jednotka"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@sekce", System.Data.SqlDbType.NVarChar, 50, "sekce"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@language", System.Data.SqlDbType.Int, 4, "language"));
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = "SELECT popis,cena,name,dph,jednotka,name as nazev,popis as pozn,image,id,idsekce" +
                " FROM view_get_articles WHERE (language = @language)";
            this.sqlSelectCommand1.Connection = this.sqlConnection1;
            this.sqlSelectCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 4, "id"));
            this.sqlSelectCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@language", System.Data.SqlDbType.Int, 4, "language"));
            // 
            // sqlUpdateCommand1
            // 
            this.sqlUpdateCommand1.CommandText = "UPDATE dbo.article SET id = @id, name = @name, popis = @popis, cena = @cena, dph" +
                " = @dph, jednotka = @jednotka,  sekce = @sekce, language = @language WHERE (id =" +
                " @Original_id) AND (language = @Original_language) AND (cena = @Original_cena) " +
                "AND (dph = @Original_dph) AND (jednotka = @Original_jednotka) AND (name = @Orig" +
                "inal_name) AND (popis = @Original_popis OR @Original_popis IS NULL AND popis IS " +
                "NULL) AND (sekce = @Original_sekce); SELECT id, name, popis, cena, dph, jednotka" +
                ",  sekce, language FROM dbo.article WHERE (id = @id) AND (language = @language)";
            this.sqlUpdateCommand1.Connection = this.sqlConnection1;
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 4, "id"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", System.Data.SqlDbType.NVarChar, 255, "name"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@popis", System.Data.SqlDbType.NVarChar, 255, "popis"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@cena", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(12)), ((System.Byte)(4)), "cena", System.Data.DataRowVersion.Current, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@dph", System.Data.SqlDbType.Int, 4, "dph"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@jednotka", System.Data.SqlDbType.NVarChar, 255, "jednotka"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@sekce", System.Data.SqlDbType.NVarChar, 50, "sekce"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@language", System.Data.SqlDbType.Int, 4, "language"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_id", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "id", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_language", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "language", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_cena", System.Data.SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(12)), ((System.Byte)(4)), "cena", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_dph", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "dph", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_jednotka", System.Data.SqlDbType.NVarChar, 255, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "jednotka", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_name", System.Data.SqlDbType.NVarChar, 255, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "name", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_popis", System.Data.SqlDbType.NVarChar, 255, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "popis", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_sekce", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "sekce", System.Data.DataRowVersion.Original, null));
            // 
            // dataView1
            // 
            this.dataView1.Table = this.dataTable1;
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView1)).EndInit();

        }
        #endregion

    
        protected void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// Handles a header click on the grid by sorting the session copy of the table in memory;
        /// the rows are not queried again.
        /// </summary>
        private void DataGrid1_SortCommand(object source, DataGridSortCommandEventArgs e) {

            // Any sort expression other than "cena" or "nazev" leaves both strings empty, so the
            // view ends up unsorted.
            string orderstr = "";
            string orderstr2 = "";
            switch (e.SortExpression) {
                case "cena":
                    orderstr = "cena ASC";
                    orderstr2 = "cena DESC";
                    break;
                case "nazev":
                    orderstr = "name ASC";
                    orderstr2 = "name DESC";
                    break;
                default:
                    break;
            }

            using (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                // Page fields are rebuilt on each request, and PageLoad does not run on postbacks.
                // The table must therefore come from the session before sorting.
                dataView1.Table = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).DataviewTable;
                // Toggles the direction on repeated clicks. With no previous order, the first
                // click on "cena" gives "cena ASC", the second gives "cena DESC", and a third goes
                // back to "cena ASC" because "cena DESC" does not equal the ascending string.
                if (((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).sekceorder == orderstr) {
                    dataView1.Sort = orderstr2;
                }else {
                    dataView1.Sort = orderstr;
                }
                ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).sekceorder = dataView1.Sort;
                DataGrid1.DataBind();
            }
        }
        /// <summary>
        /// Reacts to buttons in grid rows, where CommandArgument carries the article id.
        /// </summary>
        private void DataGrid1_ItemCommand(object source, DataGridCommandEventArgs e)
        {	
            switch (e.CommandName)
            {
                // Adds one unit of the article to the user's basket through a stored procedure. It
                // then refreshes the master page's Header1 control, even when the call failed.
                case "koupit": // koupit
                    //vlozit do kosiku
                    using (SqlConnection con = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
                    {
                        try
                        {
                            // Reuses the adapter's InsertCommand by overwriting its text and type.
                            // From here on, it no longer holds the designer's INSERT statement for
                            // this page instance.
                            sqlDataAdapter1.InsertCommand.Connection = con;
                            sqlDataAdapter1.InsertCommand.CommandText = "proc_order_kosik_additem";
                            sqlDataAdapter1.InsertCommand.CommandType = System.Data.CommandType.StoredProcedure;
                            sqlDataAdapter1.InsertCommand.Parameters.Clear();
                            sqlDataAdapter1.InsertCommand.Parameters.Add("@idUser", System.Data.SqlDbType.Int);
                            sqlDataAdapter1.InsertCommand.Parameters["@idUser"].Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).id;
                            sqlDataAdapter1.InsertCommand.Parameters.Add("@idlanguage", System.Data.SqlDbType.Int);
                            sqlDataAdapter1.InsertCommand.Parameters["@idlanguage"].Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                            sqlDataAdapter1.InsertCommand.Parameters.Add("@session", System.Data.SqlDbType.NVarChar, 50);
                            sqlDataAdapter1.InsertCommand.Parameters["@session"].Value = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID;
                            sqlDataAdapter1.InsertCommand.Parameters.Add("@idarticle", System.Data.SqlDbType.Int);
                            // The row's CommandArgument must parse as an int, or the exception is
                            // caught and logged and nothing is added.
                            sqlDataAdapter1.InsertCommand.Parameters["@idarticle"].Value = Int32.Parse(e.CommandArgument.ToString());
                            sqlDataAdapter1.InsertCommand.Parameters.Add("@pocet", System.Data.SqlDbType.Int);
                            sqlDataAdapter1.InsertCommand.Parameters["@pocet"].Value = 1;
                            // These two output parameters are filled by the procedure and read
                            // after ExecuteNonQuery returns.
                            sqlDataAdapter1.InsertCommand.Parameters.Add("@errcode", System.Data.SqlDbType.Int, 0, "@errcode");
                            sqlDataAdapter1.InsertCommand.Parameters["@errcode"].Direction = System.Data.ParameterDirection.Output;
                            sqlDataAdapter1.InsertCommand.Parameters.Add("@errmsg", System.Data.SqlDbType.NVarChar, 50, "@errmsg");
                            sqlDataAdapter1.InsertCommand.Parameters["@errmsg"].Direction = System.Data.ParameterDirection.Output;
                            sqlDataAdapter1.InsertCommand.ExecuteNonQuery();
                            // Any error code above zero is logged with the procedure's message
                            // text. Zero or a negative value is treated as success.
                            if (Int32.Parse(sqlDataAdapter1.InsertCommand.Parameters["@errcode"].Value.ToString()) > 0)
                            {
                                App_Code.Error.Log(new System.Exception(sqlDataAdapter1.InsertCommand.Parameters["@errmsg"].Value.ToString()));
                            }

                        }
                        catch (System.Exception ex)
                        {
                            App_Code.Error.Log(ex);
                        }

                        ((components.Header)this.Page.Master.FindControl("Header1")).PageLoad();
                    }
                    break;
                // Server.Transfer hands the request to Detail.aspx with the article id in the
                // query string and ends this page's processing. The code after it in this handler
                // does not run for this command.
                case "detail":
                    // zobraz detail
                    Server.Transfer("Detail.aspx?idarticle=" + e.CommandArgument.ToString());
                    break;
                default:
                    break;
            }
            // Rebinds the view to the session copy of the table, so later binding in this postback
            // sees the rows shown before the click.
            dataView1.Table = ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).DataviewTable;
        }

        protected void DataGrid1_DataBinding(object sender, System.EventArgs e)
        {

        }
    }
}
