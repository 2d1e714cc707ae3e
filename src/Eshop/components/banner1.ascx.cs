namespace Eshop.components
{
    /// <summary>
    /// The banner beside the best sellers. Its art is missing, so banner1.ascx is a blank placeholder.
    /// </summary>
    public class banner1 : System.Web.UI.UserControl
    {
    }
}
