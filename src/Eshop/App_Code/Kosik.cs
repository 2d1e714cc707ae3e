namespace Eshop.App_Code
{
    /// <summary>
    /// The visitor's basket as the header last counted it.
    /// </summary>
    public class Kosik
    {
        public int idIndent;
        public int pocetpolozek;
        public decimal cenacelkem;
    }
}
