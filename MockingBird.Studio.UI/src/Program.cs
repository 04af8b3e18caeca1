/*
 * Entry point of the Studio UI: it turns on visual styles, sets the default text rendering, then
 * runs the Configurator form until that form closes.
 */
using System;
using System.Windows.Forms;

namespace MockingBird.Studio.UI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Configurator());
        }
    }
}
