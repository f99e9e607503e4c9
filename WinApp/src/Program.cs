using System;
using System.Windows.Forms;

namespace WinApp
{
    static class Program
    {
        /// <summary>
        /// Started by the design program (PMagic) with: user ID, password, paper kind number,
        /// page count, be-paint flag (1 or 0), order count and the path of the print package.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 7)
            {
                return;
            }
            ClientData.Client_UID = args[0];
            ClientData.Client_Password = args[1];
            ClientData.Client_PaperKindOfNum = int.Parse(args[2]);
            ClientData.Client_PageNum = int.Parse(args[3]);
            ClientData.Client_BePaint = int.Parse(args[4]);
            ClientData.Client_OrderCount = args[5];
            ClientData.Client_PackagePath = args[6];

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PaperPrintInfo());
        }
    }
}
