using System;
using System.Windows.Forms;

namespace ZENVEVEXUpdateLauncher
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
