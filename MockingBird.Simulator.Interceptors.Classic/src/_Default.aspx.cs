/*
 * Code-behind for the default ASP.NET page: it declares the form control and leaves Page_Load
 * empty.
 */
using System;
using System.Web.UI;
using MockingBird.Simulator.Framework;

namespace MockingBird.Simulator.Interceptors.Classic
{
    public class _Default : System.Web.UI.Page 
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
