//------------------------------------------------------------------------------
// Client proxy of the print service's chunked-upload web service, in the style
// that wsdl.exe generates, with the members that WinApp calls.
//------------------------------------------------------------------------------
namespace WinApp.WebServer {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WebPrintServiceSoap", Namespace="http://tempuri.org/")]
    public partial class WebPrintService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// The address comes from the setting WinApp_WebServer_WebPrintService each time the proxy
        /// is built.
        /// </summary>
        public WebPrintService() {
            this.Url = global::WinApp.Properties.Settings.Default.WinApp_WebServer_WebPrintService;
        }

        /// <summary>
        /// The action and namespaces must match the server's UploadFile contract.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UploadFile", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UploadFile(string FolderName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Buffer, string FileName, bool FirstWrite) {
            // The arguments go in the order FolderName, Buffer, FileName, FirstWrite, and the
            // server's wrapped contract must read them in that order; Buffer travels as base64
            // text, so the request is about a third larger than the bytes it carries.
            object[] results = this.Invoke("UploadFile", new object[] {
                        FolderName,
                        Buffer,
                        FileName,
                        FirstWrite});
            // The int result is taken from results[0] unchanged.
            return ((int)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RunServerApplication", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RunServerApplication(string UserID) {
            // The user ID is the only argument, and the call blocks until the server replies.
            object[] results = this.Invoke("RunServerApplication", new object[] {
                        UserID});
            return ((int)(results[0]));
        }
    }
}
