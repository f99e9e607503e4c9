//------------------------------------------------------------------------------
// Client proxy of the print service's order web service, in the style that
// wsdl.exe generates, with the members that WinApp calls.
//------------------------------------------------------------------------------
namespace WinApp.UploadService {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WebPrintingSoap", Namespace="http://tempuri.org/")]
    public partial class WebPrinting : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// The address comes from the setting WinApp_UploadService_WebPrinting each time the proxy
        /// is built, so a value in the config file overrides the default given in Settings.
        /// </summary>
        public WebPrinting() {
            this.Url = global::WinApp.Properties.Settings.Default.WinApp_UploadService_WebPrinting;
        }

        /// <summary>
        /// The action and namespaces must match the server's AddShop contract, or the call is not
        /// routed to that operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddShop", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddShop(APcredential credential, string UserID, string Password, string PtypeName, int PID, int PDID, int PtypeID, int Alpha, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Package, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] ImageFront, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] ImageBack, string ZipFileName, ref int errorCode) {
            // The thirteen arguments go in declaration order, and the current value of errorCode
            // is sent too, because it is a ref parameter; the three byte arrays are sent as base64
            // text, so each grows by about a third, and a 3,000,000-byte package becomes 4,000,000
            // characters of request body.
            object[] results = this.Invoke("AddShop", new object[] {
                        credential,
                        UserID,
                        Password,
                        PtypeName,
                        PID,
                        PDID,
                        PtypeID,
                        Alpha,
                        Package,
                        ImageFront,
                        ImageBack,
                        ZipFileName,
                        errorCode});
            // Invoke returns ref and out values after the return value, so results[1] is the
            // server's errorCode, and it always overwrites the caller's variable, whatever the
            // call returned.
            errorCode = ((int)(results[1]));
            // results[0] is AddShop's own int result, passed back unchanged.
            return ((int)(results[0]));
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class APcredential {

        /// <summary>
        /// This type is separate from MyService.APcredential even though both use the same XML
        /// namespace, and a credential built for one proxy must be copied field by field before it
        /// can be used with the other.
        /// </summary>
        private string apNameField;

        private string apPasswordField;

        private string serialNumberField;

        public string ApName {
            get {
                return this.apNameField;
            }
            set {
                this.apNameField = value;
            }
        }

        public string ApPassword {
            get {
                return this.apPasswordField;
            }
            set {
                this.apPasswordField = value;
            }
        }

        /// <summary>
        /// SerialNumber is written as an element after ApName and ApPassword, and XmlSerializer
        /// leaves it out of the request when it is null.
        /// </summary>
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
    }
}
