/*
 * Code-behind for the default page, which adds no server-side behaviour to its markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MockingBird.Web.Application
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Loading the page runs no code here, so its markup renders unchanged.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
