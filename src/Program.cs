using System;
using System.Windows.Forms;

namespace SQLToCSCodeGenerator
{
    internal static class Program
    {
        /// <summary>
        /// Opens both screens; closing frmMain ends the program.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            new Form1().Show();
            Application.Run(new frmMain());
        }
    }
}
