// Stand-in for the print web service that WinApp calls (catalogue and order upload), for
// running on this machine: Mono's ServiceHost with BasicHttpBinding on 127.0.0.1, answering
// with the namespace and SOAP actions of WinApp's proxies. Its data are the CSV files in data/;
// uploaded orders are stored below orders/ beside the exe.
// Start: mono PrintService.exe [port]   (default 8731)
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;

namespace PrintService
{
    [DataContract(Namespace = "http://tempuri.org/")]
    public class APcredential
    {
        [DataMember] public string ApName;
        [DataMember] public string ApPassword;
        [DataMember] public string SerialNumber;
    }

    [ServiceContract(Namespace = "http://tempuri.org/")]
    [XmlSerializerFormat]
    public interface IPrintService
    {
        [OperationContract(Action = "http://tempuri.org/GetAllProductInfo")]
        DataTable GetAllProductInfo(APcredential credential);

        [OperationContract(Action = "http://tempuri.org/GetAllProductInfoByUserID")]
        DataTable GetAllProductInfoByUserID(APcredential credential, string UserID);

        [OperationContract(Action = "http://tempuri.org/AddShop")]
        int AddShop(APcredential credential, string UserID, string Password, string PtypeName, int PID, int PDID,
            int PtypeID, int Alpha, byte[] Package, byte[] ImageFront, byte[] ImageBack, string ZipFileName,
            ref int errorCode);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class PrintService : IPrintService
    {
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string[] IntColumns = { "PtypeID", "PID", "PDID", "quantity", "amount", "IsOnShelf" };
        // The same AES key and IV as WinApp's ClientData.AESEncoder.
        static readonly byte[] AESKey = Encoding.ASCII.GetBytes("WebPrint-AP-Credential-Key-2014!");
        static readonly byte[] AESIV = Encoding.ASCII.GetBytes("WebPrint-AP-IV16");

        static Dictionary<string, string> ReadPairs(string file)
        {
            return File.ReadAllLines(Path.Combine(Folder, "data", file)).Skip(1).Where(l => l.Trim() != "")
                .Select(l => l.Split(',')).ToDictionary(p => p[0], p => p[1]);
        }

        static DataTable Catalogue()
        {
            string[] lines = File.ReadAllLines(Path.Combine(Folder, "data", "catalogue.csv"));
            DataTable table = new DataTable("ProductInfo");
            foreach (string name in lines[0].Split(','))
                table.Columns.Add(name, IntColumns.Contains(name) ? typeof(int) : typeof(string));
            foreach (string line in lines.Skip(1).Where(l => l.Trim() != ""))
                table.Rows.Add(line.Split(','));
            return table;
        }

        static bool ValidCredential(APcredential credential)
        {
            string password;
            if (credential == null || credential.ApName == null
                || !ReadPairs("aps.csv").TryGetValue(credential.ApName, out password))
                return false;
            try
            {
                byte[] cipher = Convert.FromBase64String(credential.ApPassword ?? "");
                using (Aes aes = Aes.Create())
                using (ICryptoTransform decryptor = aes.CreateDecryptor(AESKey, AESIV))
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length)) == password;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public DataTable GetAllProductInfo(APcredential credential)
        {
            if (!ValidCredential(credential))
                throw new FaultException("AP credential refused");
            return Catalogue();
        }

        public DataTable GetAllProductInfoByUserID(APcredential credential, string UserID)
        {
            if (!ReadPairs("accounts.csv").ContainsKey(UserID ?? ""))
                throw new FaultException("Unknown user ID");
            return GetAllProductInfo(credential);
        }

        public int AddShop(APcredential credential, string UserID, string Password, string PtypeName, int PID, int PDID,
            int PtypeID, int Alpha, byte[] Package, byte[] ImageFront, byte[] ImageBack, string ZipFileName,
            ref int errorCode)
        {
            string password;
            DataRow[] rows = Catalogue().Select("PtypeID=" + PtypeID);
            if (!ValidCredential(credential))
                errorCode = 12;
            else if (!ReadPairs("accounts.csv").TryGetValue(UserID ?? "", out password))
                errorCode = 1;
            else if (password != Password)
                errorCode = 2;
            else if (rows.Length == 0)
                errorCode = 8;
            else if ((rows = rows.Where(r => (int)r["PID"] == PID).ToArray()).Length == 0)
                errorCode = 6;
            else if ((rows = rows.Where(r => (int)r["PDID"] == PDID).ToArray()).Length == 0)
                errorCode = 7;
            else if ((string)rows[0]["PtypeName"] != PtypeName)
                errorCode = 9;
            else if (Package == null || Package.Length == 0)
                errorCode = 10;
            else if (string.IsNullOrEmpty(ZipFileName))
                errorCode = 11;
            else if (ImageFront == null || ImageFront.Length == 0)
                errorCode = 13;
            if (errorCode != 0)
                return 0;

            string orders = Path.Combine(Folder, "orders");
            int orderNo = Directory.Exists(orders) ? Directory.GetDirectories(orders).Length + 1 : 1;
            string order = Directory.CreateDirectory(Path.Combine(orders, orderNo.ToString())).FullName;
            File.WriteAllBytes(Path.Combine(order, Path.GetFileName(ZipFileName) + ".zip"), Package);
            File.WriteAllBytes(Path.Combine(order, "WebThumb-1.png"), ImageFront);
            if (ImageBack != null && ImageBack.Length > 0)
                File.WriteAllBytes(Path.Combine(order, "WebThumb-2.png"), ImageBack);
            Console.WriteLine("Order {0}: {1} for {2}", orderNo, ZipFileName, UserID);
            return orderNo;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string root = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8731") + "/";
            ServiceHost host = new ServiceHost(typeof(PrintService), new Uri(root));
            BasicHttpBinding binding = new BasicHttpBinding { MaxReceivedMessageSize = 200L * 1024 * 1024 };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            // One address for all of WinApp's proxies: Mono's ServiceHost answers only its first endpoint.
            host.AddServiceEndpoint(typeof(IPrintService), binding, "PrintService.asmx");
            host.Open();
            Console.WriteLine("PrintService listening on " + root);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
