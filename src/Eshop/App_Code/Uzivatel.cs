using System;
using System.Data;

namespace Eshop.App_Code
{
    /// <summary>
    /// The visitor: Global.asax's Session_Start puts a new one into Session["Uzivatel"], and every
    /// page and control reads it from there.
    /// </summary>
    public class Uzivatel
    {
        public Databaze db = new Databaze();
        public Aplikace application = new Aplikace();
        public Kosik kosik = new Kosik();

        public string SessionID;
        public int language = 1;
        // -1 means no section is chosen.
        public int idSection = -1;
        public int filternasekci;
        public decimal cenaod;
        public decimal cenado;
        public string sekceorder = "";
        public DataTable DataviewTable;

        public int id;
        public bool blnIsAuthenticated;
        public bool blnSprava;
        // vip
        public bool type;
        // 666 is the shop's administrator
        public int typ;
        public string strLoginName = "";
        public string strPwd = "";
        public string strJmeno = "";
        public string title = "";
        public string firstName = "";
        public string lastName = "";
        public string email = "";
        public DateTime dtCasprihlaseni;

        public Uzivatel(string sessionID)
        {
            this.SessionID = sessionID;
        }
    }
}
