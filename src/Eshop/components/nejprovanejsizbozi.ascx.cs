/*
 * On the first request only, it fills a grid from the proc_get_mostpopularitems stored procedure,
 * a data list from the inzerce_textova table, and two labels from text lookups, all in the session
 * user's language. The three steps share one adapter whose SelectCommand is swapped between two
 * commands created in InitializeComponent. They run over one connection opened from the session
 * user's db object.
 */
namespace Eshop.components {
	using System;
	using System.Data.SqlClient;
	using Eshop.App_Code;

  public partial class nejprovanejsizbozi : System.Web.UI.UserControl {
    protected System.Data.DataSet dataSet1;
    protected System.Data.SqlClient.SqlConnection sqlConnection1;
    protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
    protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
    protected System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
    protected System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
    protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
    protected System.Data.DataTable dataTable1;
    protected System.Data.DataColumn dataColumn1;
    protected System.Data.DataColumn dataColumn2;
    protected System.Data.DataColumn dataColumn4;
    protected System.Data.DataColumn dataColumn5;
    protected System.Data.DataColumn dataColumn6;
    protected System.Data.DataTable dataTable2;
    protected System.Data.DataColumn dataColumn9;
    protected System.Data.SqlClient.SqlCommand sqlCmdtextovainzerce;
    protected System.Data.SqlClient.SqlCommand sqlCmdnejprodavanejsi;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.DataGrid DataGrid1;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.DataList DataList1;

    protected void Page_Load(object sender, System.EventArgs e) {
      // On postbacks nothing is queried or rebound.
      if(!IsPostBack) {
        PageLoad(this, null);
      }
    }

    private void PageLoad(object sender, System.EventArgs e) {

      using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
      {

      	// Clear runs before the swap, so it empties the previous SelectCommand; the new command
      	// starts without parameters because InitializeComponent creates it fresh on each request.
      	this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
      	this.sqlDataAdapter1.SelectCommand = sqlCmdnejprodavanejsi;		
      	this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);

      	// @isvip receives the user's type value and @isauthenticated the authentication flag.
      	this.sqlDataAdapter1.SelectCommand.Parameters.Add("@isvip", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).type);
      	this.sqlDataAdapter1.SelectCommand.Parameters.Add("@isauthenticated", ((App_Code.Uzivatel)Page.Session["Uzivatel"]).blnIsAuthenticated);
      	this.sqlDataAdapter1.SelectCommand.Connection = conn;      	
      	// Fill loads into the predefined nejprodavanejsi table with typed columns id, name,
      	// images, cena and beznacena; result columns not defined there are added by the adapter's
      	// default schema handling.
      	this.sqlDataAdapter1.Fill(this.dataSet1,"nejprodavanejsi");
      	
      	this.DataGrid1.DataBind();


      	this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
      	this.sqlDataAdapter1.SelectCommand = sqlCmdtextovainzerce;
      	this.sqlDataAdapter1.SelectCommand.Connection = conn;      	
      	// Only obsah is predefined in textovainzerce; the other selected columns are added by
      	// Fill.
      	this.sqlDataAdapter1.Fill(this.dataSet1,"textovainzerce");
		this.DataList1.DataBind();

		
      	
       // This overwrites the text of sqlCmdtextovainzerce itself, whose CommandType is still Text,
       // turning it into the scalar text lookup used for ids 23 and 24.
       this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
       this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
       this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id",23);
       this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
       // No try/catch surrounds these queries, so a database error or a null result here
       // propagates out of the control's load.
       this.Label1.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
      	
       this.sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";
       this.sqlDataAdapter1.SelectCommand.Parameters.Clear();
       this.sqlDataAdapter1.SelectCommand.Parameters.Add("@id",24);
       this.sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
       this.Label5.Text = this.sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
      }		
    }		

    #region Web Form Designer generated code
    /// <summary>
    /// InitializeComponent runs before base.OnInit so that the adapter, commands and dataSet1
    /// tables exist before Page_Load.
    /// </summary>
    protected override void OnInit(EventArgs e) {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      base.OnInit(e);
    }
    
    ///<summary>
    ///Required method for Designer support - do not modify
    ///the contents of this method with the code editor.
    ///</summary>
    private void InitializeComponent() {    
      System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
      this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
      this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
      this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
      this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
      this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
      this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
      this.dataSet1 = new System.Data.DataSet();
      this.dataTable1 = new System.Data.DataTable();
      this.dataColumn1 = new System.Data.DataColumn();
      this.dataColumn2 = new System.Data.DataColumn();
      this.dataColumn4 = new System.Data.DataColumn();
      this.dataColumn5 = new System.Data.DataColumn();
      this.dataColumn6 = new System.Data.DataColumn();
      this.dataTable2 = new System.Data.DataTable();
      this.dataColumn9 = new System.Data.DataColumn();
      this.sqlCmdtextovainzerce = new System.Data.SqlClient.SqlCommand();
      this.sqlCmdnejprodavanejsi = new System.Data.SqlClient.SqlCommand();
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
                                                                      this.dataColumn2,
                                                                      this.dataColumn4,
                                                                      this.dataColumn5,
                                                                      this.dataColumn6});
      this.dataTable1.TableName = "nejprodavanejsi";
      // 
      // dataColumn1
      // 
      this.dataColumn1.ColumnName = "id";
      this.dataColumn1.DataType = typeof(int);
      this.dataColumn1.ReadOnly = true;
      // 
      // dataColumn2
      // 
      this.dataColumn2.ColumnName = "name";
      // 
      // dataColumn4
      // 
      this.dataColumn4.ColumnName = "images";
      // 
      // dataColumn5
      // 
      this.dataColumn5.ColumnName = "cena";
      this.dataColumn5.DataType = typeof(decimal);
      // 
      // dataColumn6
      // 
      this.dataColumn6.ColumnName = "beznacena";
      this.dataColumn6.DataType = typeof(decimal);
      // 
      // dataTable2
      // 
      this.dataTable2.Columns.AddRange(new System.Data.DataColumn[] {
                                                                      this.dataColumn9});
      this.dataTable2.TableName = "textovainzerce";
      // 
      // dataColumn9
      // 
      this.dataColumn9.ColumnName = "obsah";
      // 
      // sqlConnection1
      // 
      this.sqlConnection1.ConnectionString = ((string)(configurationAppSettings.GetValue("ConnectionString", typeof(string))));
      // 
      // sqlSelectCommand1
      // 
      this.sqlSelectCommand1.CommandText = "[dbo].[proc_get_mostpopularitems]";
      this.sqlSelectCommand1.CommandType = System.Data.CommandType.StoredProcedure;
      // 
      // sqlDataAdapter1
      // 
      this.sqlDataAdapter1.DeleteCommand = this.sqlDeleteCommand1;
      this.sqlDataAdapter1.InsertCommand = this.sqlInsertCommand1;
      this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
      this.sqlDataAdapter1.UpdateCommand = this.sqlUpdateCommand1;
      // 
      // sqlCmdtextovainzerce
      // 
      this.sqlCmdtextovainzerce.CommandText = "SELECT [id],[obsah],[datumvlozeni],[datunmexpirace] FROM [dbo].[inzerce_textova]";
      // 
      // sqlCmdnejprodavanejsi
      // 
      this.sqlCmdnejprodavanejsi.CommandText = "[dbo].[proc_get_mostpopularitems]";
      this.sqlCmdnejprodavanejsi.CommandType = System.Data.CommandType.StoredProcedure;
      ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataTable2)).EndInit();
    }
    #endregion
  }
}
