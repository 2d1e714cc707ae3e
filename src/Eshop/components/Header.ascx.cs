/*
 * Builds the page header for the user object kept in Session["Uzivatel"]. On every load it fills
 * link and label captions with texts looked up by numeric id in that user's language. It reads the
 * basket item count and total from stored procedures, copies both into the session user's kosik
 * object, and binds the language list. All queries share one SqlDataAdapter whose SelectCommand is
 * rewritten step by step over a connection opened from the session user's db object. Picking a
 * language stores it in the session and reruns the same URL, and LinkButton1 abandons the session.
 */
namespace Eshop.components {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Security;
	using Eshop.App_Code;
	using System.Data.SqlClient;
	
	public partial class Header : System.Web.UI.UserControl {
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Web.UI.WebControls.HyperLink HyperLink3;
		protected System.Web.UI.WebControls.HyperLink HyperLink4;
		protected System.Web.UI.WebControls.HyperLink HyperLink5;
		protected System.Web.UI.WebControls.HyperLink HyperLink6;
		protected System.Web.UI.WebControls.HyperLink Hyperlink9;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.HyperLink HyperLink8;
		protected System.Web.UI.WebControls.HyperLink HyperLink10;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.HyperLink HyperLink7;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1;
		protected System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		protected System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		protected System.Data.DataSet dataSet1;
		protected System.Data.DataSet dataSet2;
		protected System.Data.DataTable jazyky;
		protected System.Data.DataColumn dataColumn1;
		protected System.Data.DataColumn dataColumn2;

		public void Page_Load(object sender, System.EventArgs e) {
      // The cast assumes Session["Uzivatel"] holds a Uzivatel; the button is shown only to
      // authenticated users, and its click handler ends the session.
      LinkButton1.Visible = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).blnIsAuthenticated;

			// Runs on every request, postbacks included, so texts, basket figures and the language
			// list are reloaded each time.
			PageLoad();			
		}

		public void PageLoad () {
      // The connection comes from the session user's db object rather than sqlConnection1, and it
      // is disposed when the using block ends, after every query below has run.
      using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
      {
  			try{
          
  			// SelectCommand is the single command object created in InitializeComponent; its
  			// parameters, text and type are reset here because each block below leaves it in a
  			// different state.
  			this.sqlDataAdapter1.SelectCommand.Parameters.Clear();			

  			sqlDataAdapter1.SelectCommand.Connection = conn;
  			sqlDataAdapter1.SelectCommand.CommandType = System.Data.CommandType.Text;
  			sqlDataAdapter1.SelectCommand.CommandText = "SELECT [dbo].[func_get_text] (@id,@language)";

  			// Parameters.Add(name, value) creates each parameter with its value; the later lookups
  			// only change the values of these same two parameters.
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@id",1);
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
  			// Any exception here, including ToString on a null scalar result, jumps to the catch
  			// and skips every later step in the try, so the remaining captions keep whatever text
  			// they had.
  			HyperLink1.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 2;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			HyperLink2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 3;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			HyperLink3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 4;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			HyperLink4.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 5;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			HyperLink5.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 6;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			HyperLink6.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			// The text ids do not follow control order: HyperLink7 reads id 10, HyperLink8 reads
  			// id 7 and Hyperlink9 reads id 34.
  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 10;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			HyperLink7.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 7;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			HyperLink8.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 34;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			Hyperlink9.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
  				
  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 8;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			Label2.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 9;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			Label3.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 11;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			Label7.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();

  			sqlDataAdapter1.SelectCommand.Parameters.Add("@idUser",System.Data.SqlDbType.Int);
  			sqlDataAdapter1.SelectCommand.Parameters["@idUser"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).id;
  			sqlDataAdapter1.SelectCommand.Parameters["@id"].Value = 11;
  			sqlDataAdapter1.SelectCommand.Parameters["@language"].Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
  			Label7.Text = sqlDataAdapter1.SelectCommand.ExecuteScalar().ToString();
  				
  			sqlDataAdapter1.SelectCommand.Parameters.Clear();
  			sqlDataAdapter1.SelectCommand.CommandText = "[dbo].[proc_get_order_kosik_count]";
  			sqlDataAdapter1.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@idUser",((App_Code.Uzivatel)Page.Session["Uzivatel"]).id);
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@session",((App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID);
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@pocet",System.Data.SqlDbType.Int);
  			// @pocet is an output parameter, so its value can be read from the parameter
  			// collection only after ExecuteNonQuery returns.
  			sqlDataAdapter1.SelectCommand.Parameters["@pocet"].Direction = System.Data.ParameterDirection.Output;
  			sqlDataAdapter1.SelectCommand.ExecuteNonQuery();
  			Label4.Text = sqlDataAdapter1.SelectCommand.Parameters["@pocet"].Value.ToString();

  			sqlDataAdapter1.SelectCommand.Parameters.Clear();
  			sqlDataAdapter1.SelectCommand.CommandText = "[dbo].[proc_get_order_kosik_sum]";
  			sqlDataAdapter1.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@idUser",((App_Code.Uzivatel)Page.Session["Uzivatel"]).id);
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@language",((App_Code.Uzivatel)Page.Session["Uzivatel"]).language);
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@session",((App_Code.Uzivatel)Page.Session["Uzivatel"]).SessionID);
  			// @cena is a decimal output read the same way; unlike the count procedure, this one
  			// also receives @language.
  			sqlDataAdapter1.SelectCommand.Parameters.Add("@cena",System.Data.SqlDbType.Decimal);
  			sqlDataAdapter1.SelectCommand.Parameters["@cena"].Direction = System.Data.ParameterDirection.Output;
  			sqlDataAdapter1.SelectCommand.ExecuteNonQuery();
  			Label5.Text = sqlDataAdapter1.SelectCommand.Parameters["@cena"].Value.ToString();

  			// An output left NULL by the procedure comes back as DBNull, whose ToString is an
  			// empty string; both labels are then set to "0" so the Convert calls that follow have
  			// a number to parse.
  			if (Label5.Text == "") {
  				Label5.Text = "0";
  			}
  			if (Label4.Text == "") {
  				Label4.Text = "0";
  			}

  			//prava pro cms
  			Hyperlink9.Visible = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).blnSprava;					

  			((App_Code.Uzivatel)Page.Session["Uzivatel"]).kosik.cenacelkem = Convert.ToDecimal(Label5.Text);
  			((App_Code.Uzivatel)Page.Session["Uzivatel"]).kosik.pocetpolozek = Convert.ToInt32(Label4.Text);
  				
  			// The SELECT fills the jazyky table, which InitializeComponent named Table1 inside
  			// dataSet2, with its id and zkratka columns.
  			sqlDataAdapter1.SelectCommand.Parameters.Clear();
  			sqlDataAdapter1.SelectCommand.CommandText = "SELECT [id],[zkratka]  FROM [dbo].[languages]";
  			sqlDataAdapter1.SelectCommand.CommandType = System.Data.CommandType.Text;
  			this.sqlDataAdapter1.Fill(this.dataSet2,"Table1");  				
  			DropDownList1.DataBind();
  		}

  		catch (Exception ex){
  			// Errors from any query above are logged and swallowed, and the code after the using
  			// block still runs.
  			Eshop.App_Code.Error.Log(ex);
  		}
  	}

	    Label6.Text = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).firstName + " " + ((App_Code.Uzivatel)Page.Session["Uzivatel"]).lastName;
  	// Setting SelectedValue after DataBind replaces the posted choice with the session language on
  	// every load, which is why the change handler reads the raw form value instead.
  	DropDownList1.SelectedValue = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language.ToString();
	}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that the adapter, commands and
		/// dataSet2 exist before Page_Load uses them.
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
			System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.dataSet2 = new System.Data.DataSet();
			this.jazyky = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataSet2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jazyky)).BeginInit();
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
			this.sqlInsertCommand1.CommandText = "INSERT INTO dbo.texty(text, language) VALUES (@text, @language); SELECT id, text," +
          " language FROM dbo.texty";
      this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@text", System.Data.SqlDbType.NVarChar, 255, "text"));
			this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@language", System.Data.SqlDbType.Int, 4, "language"));
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT id, text, language FROM dbo.texty";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// dataSet2
			// 
			this.dataSet2.DataSetName = "NewDataSet";
			this.dataSet2.Locale = new System.Globalization.CultureInfo("cs-CZ");
			this.dataSet2.Tables.AddRange(new System.Data.DataTable[] {
                                                                        this.jazyky});
			// 
			// jazyky
			// 
			this.jazyky.Columns.AddRange(new System.Data.DataColumn[] {
                                                                        this.dataColumn1,
                                                                        this.dataColumn2});
			this.jazyky.TableName = "Table1";
			// 
			// dataColumn1
			// 
			this.dataColumn1.ColumnName = "id";
			this.dataColumn1.DataType = typeof(int);
			// 
			// dataColumn2
			// 
			this.dataColumn2.ColumnName = "zkratka";
			((System.ComponentModel.ISupportInitialize)(this.dataSet2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jazyky)).EndInit();
		}
		#endregion
		
		/// <summary>
		/// By the time this event fires, Page_Load has rebound the list and reset it to the old
		/// session language, so the new id is taken from Request.Form by the control's UniqueID. A
		/// non-numeric value makes Convert.ToInt32 throw.
		/// </summary>
		protected void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e) {
		  ((Eshop.App_Code.Uzivatel)Page.Session["Uzivatel"]).language = Convert.ToInt32(Request.Form[DropDownList1.UniqueID]);
		  // Transferring to the same path and query string runs the page again within this
		  // request, so every control renders in the newly stored language.
		  Server.Transfer(Page.Request.FilePath + Page.Request.Url.Query);
		}

		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
		  Page.Response.Redirect("kosik.aspx");
  	}

		protected void LinkButton1_Click(object sender, System.EventArgs e) {
		  // Abandon takes effect only at the end of the request, so Session["Uzivatel"] can still
		  // be read on the next line and its flag cleared before the redirect.
		  Session.Abandon();
		  ((App_Code.Uzivatel)Page.Session["Uzivatel"]).blnIsAuthenticated = false;
		  Response.Redirect("default.aspx");
		}
	}
}
