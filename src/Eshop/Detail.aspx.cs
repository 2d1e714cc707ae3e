/*
 * Shows one article: Page_Load takes the id from the idarticle query value and the language from
 * the session's Uzivatel, reads the matching row of view_get_articles, and fills the four labels
 * with the name, description, price as "0.00" and unit. It also sets the image URL, with
 * backslashes turned into slashes, and any error in the query goes to Error.Log.
 */
using System;
using System.Data.SqlClient;

namespace Eshop
{
    /// <summary>
    /// One article, in the visitor's language: the catalogue's "detail" command transfers here
    /// with idarticle.
    /// </summary>
    public class WebFormDetail : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Image Image1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The session must already hold a Uzivatel, and the connection is opened outside the
            // try, so a failure here is not passed to Error.Log.
            using (SqlConnection conn = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).db.Open())
            {
                try
                {
                    SqlCommand cmd = new SqlCommand("SELECT name, popis, cena, jednotka, image FROM view_get_articles WHERE (id = @id) AND (language = @language)", conn);
                    // A missing or non-numeric idarticle makes int.Parse throw; the catch logs it
                    // and no control is filled.
                    cmd.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = int.Parse(Request.QueryString["idarticle"]);
                    cmd.Parameters.Add("@language", System.Data.SqlDbType.Int).Value = ((App_Code.Uzivatel)Page.Session["Uzivatel"]).language;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // When there is no row for that id in the visitor's language, every
                        // control is left as it was.
                        if (reader.Read())
                        {
                            Label1.Text = Server.HtmlEncode(reader.GetString(0));
                            Label2.Text = Server.HtmlEncode(reader.GetString(1));
                            Label3.Text = reader.GetDecimal(2).ToString("0.00");
                            Label4.Text = Server.HtmlEncode(reader.GetString(3));
                            Image1.ImageUrl = reader.GetString(4).Replace('\\', '/');
                            Image1.AlternateText = reader.GetString(0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Eshop.App_Code.Error.Log(ex);
                }
            }
        }
    }
}
