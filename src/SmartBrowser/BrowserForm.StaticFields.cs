/*
 * Holds static state for BrowserForm, shared by every instance: text filters, item HTML, a user
 * agent, the current URL and lists of sub-items.
 */
using System;
using System.Windows.Forms;

namespace SmartBrowser {
    public partial class BrowserForm : Form {
        #region Global Variables
        public static bool NoTextBeforeDesiredItem = false;
        public static int[] ItemsIsSubItemsBuild = new int[0];
        public static string[] ItemsHtmlArr = new string[0];
        public static string BeginWith = "";
        public static string ContainsStr = "";
        public static string EndsWith = "";
        public static string RemovedSubItemName = "";
        #endregion
        public static String UsAgent = "";
        public static string WdeCurrentUrl = "";

        /// <summary>
        /// Starts null, unlike the empty arrays and strings above, so any code that reads these
        /// lists before they are assigned must allow for null.
        /// </summary>
        public static System.Collections.Generic.List<MSHTML.IHTMLElement[]> SubItems = null;
        public static System.Collections.Generic.List<int[]> SubItemsSourceIndex = null;
        public static System.Collections.Generic.List<String> SubItemsNames = null;
        private static String siteHost = "";
    }
}
