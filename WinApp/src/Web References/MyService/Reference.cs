//------------------------------------------------------------------------------
// Client proxy of the print service's catalogue web service, in the style that
// wsdl.exe generates, with the members that WinApp calls.
//------------------------------------------------------------------------------
namespace WinApp.MyService {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceSoap", Namespace="http://tempuri.org/")]
    public partial class Service : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// The endpoint address is read from the application setting WinApp_MyService_Service on
        /// every construction, so a changed config value moves each new proxy, and the default
        /// given in Settings applies when the config file sets none.
        /// </summary>
        public Service() {
            this.Url = global::WinApp.Properties.Settings.Default.WinApp_MyService_Service;
        }

        /// <summary>
        /// The attribute supplies the SOAPAction header and the namespace of the wrapper elements
        /// that Invoke sends, and the server matches the call by them, so they must agree with its
        /// contract.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAllProductInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetAllProductInfo(APcredential credential) {
            // Invoke serializes the credential as the only child of the wrapper element, sends the
            // request synchronously and blocks until the reply; a SOAP fault comes back as a
            // SoapException, not as a null result.
            object[] results = this.Invoke("GetAllProductInfo", new object[] {
                        credential});
            // results[0] holds the return value, and the cast works only when the reply carried a
            // DataTable that XmlSerializer could rebuild.
            return ((System.Data.DataTable)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAllProductInfoByUserID", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetAllProductInfoByUserID(APcredential credential, string UserID) {
            // The array must list the arguments in the method's parameter order, because Invoke
            // maps them to request elements by position.
            object[] results = this.Invoke("GetAllProductInfoByUserID", new object[] {
                        credential,
                        UserID});
            return ((System.Data.DataTable)(results[0]));
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class APcredential {

        /// <summary>
        /// XmlSerializer writes the public properties, so only ApName and ApPassword go on the
        /// wire; this type has no SerialNumber, unlike the UploadService APcredential, and the two
        /// types cannot stand in for each other.
        /// </summary>
        private string apNameField;

        private string apPasswordField;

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
    }
}
