namespace Eshop
{
    /// <summary>
    /// The catalogue page as the left panel sees it: the panel's search writes sqlcmd and asks the
    /// page to load again.
    /// </summary>
    public abstract class WebFormSekce : System.Web.UI.Page
    {
        public string sqlcmd;
        // The section shown; 0 until a request names one.
        protected int idSekce;

        public abstract void Page_Load(object sender, System.EventArgs e);

        public abstract void PageLoad();

        public abstract void filtruj(string searchstr, bool usesection);
    }
}
