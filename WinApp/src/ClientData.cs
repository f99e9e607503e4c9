/*
 * Holds the order state shared by the wizard's forms and sends messages to the design program's
 * window. Forms read and write the static fields directly as the user moves between steps. When
 * closed, they send WebPrint_Client_Cancel through SendMSG, which packs two integers, a 260-byte
 * string and a fourth integer into a PaperPrintInfo.WebStruct carried by WM_COPYDATA. AESEncoder
 * turns a password into Base64 cipher text with a fixed key and IV.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace WinApp
{
    /// <summary>
    /// The order data that the wizard's forms share for the whole process, and the messages
    /// exchanged with the design program (PMagic).
    /// </summary>
    public static class ClientData
    {
        #region Start arguments
        /// <summary>
        /// Static fields live for the whole process, so a value set in one wizard step stays
        /// visible to every later form until overwritten.
        /// </summary>
        public static string Client_UID = "";
        public static string Client_Password = "";
        public static int Client_PaperKindOfNum = 0;
        public static int Client_PageNum = 0;
        public static int Client_BePaint = 0;
        public static string Client_OrderCount = "";
        public static string Client_PackagePath = "";
        #endregion

        #region Order details
        public static string Client_Consignee = "";
        public static string Client_Tel = "";
        /// <summary>
        /// Amounts and counts are kept as text, and Fare and Subtotal start at "0" rather than
        /// empty.
        /// </summary>
        public static string Client_Fare = "0";
        public static string Client_FullAddress = "";
        public static string Client_PaperKinds = "";
        public static string Client_PaperSize = "";
        public static string Client_PaperTexture = "";
        public static string Client_PaperCount = "";
        public static string Client_Subtotal = "0";
        public static string Client_TOTAL = "";
        public static string Client_SN = "";
        public static string Client_DoublePrint = "0";
        public static int DoubleChecked = 0;
        #endregion

        #region Rescale answer of the design program
        /// <summary>
        /// ConfirmPaperScale treats 1 as rescaled and any other value as not rescaled, and it shows
        /// a back preview only when ThumbCount is 2.
        /// </summary>
        public static int Client_IfScale = 0;
        public static int Client_ThumbCount = 0;
        /// <summary>
        /// Folder of the preview images, without a trailing backslash, since names such as
        /// "\WebThumb-1.png" are appended to it directly.
        /// </summary>
        public static string Client_ThumbPath = "";
        #endregion

        #region Chosen product
        public static DataTable dt_Alldatas;
        public static string PtypeID = "";
        public static string PtypeName = "";
        public static string PID = "";
        public static string PDID = "";
        public static string PageCode = "";
        public static string PfinishedSize = "";
        public static string PbleedSize = "";
        public static string Pmaterial = "";
        public static string Pface = "";
        public static string Pmodule = "";
        public static string Punit = "";
        public static string PthisUnit = "";
        public static string Pquantity = "";
        public static string Pamount = "";
        public static string PzipFileName = "";
        #endregion

        #region Messages (WM_COPYDATA dwData)
        /// <summary>
        /// Sent as dwData of WM_COPYDATA so the receiving window can tell the messages apart; the
        /// forms send WebPrint_Client_Cancel when closed.
        /// </summary>
        public static int WebPrint_ClientActivePMagic = 0x0D60;
        public static int WebPrint_Client_Cancel = 0x0D61;
        public static int WebPrint_Client_PaperSize = 0x0D62;
        public static int WebPrint_Client_Finish = 0x0D63;
        public static int WebPrint_Ap_Rescale = 0x0D64;
        public static int WebPrint_Ap_Thumb_ERROR = 0x0D65;
        #endregion

        /// <summary>
        /// Class name of the design program's window that the messages go to.
        /// </summary>
        public static string PMagicWindow = "PMagic";

        #region 連線SendMessage
        [DllImport("User32.dll")]
        static extern int SendMessage(int hWnd, int Msg, int wParam, ref PaperPrintInfo.COPYDATASTRUCT lParam);

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        internal const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// 傳送訊息
        /// </summary>
        public static void SendMSG(int msg, int val1, int val2, string val3, int val4)
        {
            // Nothing is sent when no window of class PMagicWindow is open. SendMessage waits for
            // the receiver, so the unmanaged copy can be freed right after it returns.
            int result = FindWindow(PMagicWindow, null);
            if (result != 0)
            {
                PaperPrintInfo.COPYDATASTRUCT cds;
                cds.dwData = (IntPtr)msg;
                PaperPrintInfo.WebStruct tmp = new PaperPrintInfo.WebStruct();
                tmp.data1 = val1;
                tmp.data2 = val2;
                tmp.data3 = CodeBytes(val3, 260);
                tmp.data4 = val4;
                // The size comes from the marshalling attributes of PaperPrintInfo.WebStruct, so
                // cbData follows any change to that struct.
                int structSize = Marshal.SizeOf(tmp);

                //配置記憶體空間
                IntPtr tempPtr = Marshal.AllocHGlobal(structSize);
                //將結構體複製到非託管的記憶體空間
                Marshal.StructureToPtr(tmp, tempPtr, true);

                cds.lpData = tempPtr;
                cds.cbData = structSize;

                SendMessage(result, WM_COPYDATA, 0, ref cds);
                Marshal.FreeHGlobal(tempPtr);
            }
        }

        /// <summary>
        /// 取定長的 byte 陣列
        /// </summary>
        private static byte[] CodeBytes(string str, int len)
        {
            // Null counts as empty; bytes past len are dropped and the rest stays zero. For
            // example, "abc" with len 5 gives 61 62 63 00 00.
            byte[] result = new byte[len];
            byte[] buffer = Encoding.Default.GetBytes(str ?? string.Empty);
            Array.Copy(buffer, result, Math.Min(buffer.Length, len));
            return result;
        }
        #endregion

        #region AP credential
        /// <summary>
        /// Thirty-two key bytes give a 256-bit key, and the IV is one 16-byte block. Both are
        /// fixed, so equal text always gives equal output.
        /// </summary>
        private static readonly byte[] AESKey = Encoding.ASCII.GetBytes("WebPrint-AP-Credential-Key-2014!");
        private static readonly byte[] AESIV = Encoding.ASCII.GetBytes("WebPrint-AP-IV16");

        /// <summary>
        /// AES (CBC, PKCS7) encoding of the AP password for the print service's credential, as
        /// Base64 text.
        /// </summary>
        public static string AESEncoder(string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(AESKey, AESIV))
            {
                // The text is UTF-8 encoded and padded to whole 16-byte blocks. An 8-byte password
                // becomes one block, or 24 Base64 characters, while a 16-byte one gains a full
                // padding block, giving 32 bytes and 44 characters. Null text throws.
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
        #endregion
    }
}
