/*
 * Calls three operations of the connector service on a vehicle access device over SOAP. They
 * reserve a device for an owner and a duration, read its device information, and release it by id
 * and handle. Each method packs its arguments into an object array in parameter order, lets the
 * inherited Invoke make the SOAP call, and casts the first result.
 */
namespace IXVIVAN.Taurus.IspiAgentService.IIvmConnector {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using WELTADOR.Common.Communication;

    /// <summary>
    /// SOAP-Client des IVM-Connector-Dienstes eines Virgo-Fahrzeugzugangs
    /// (http://&lt;ip&gt;:&lt;port&gt;/ivm/services/ConnectorService). Url und Timeout setzt der Aufrufer.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ConnectorServiceBinding", Namespace = IVMConnector.Namespace)]
    public class IVMConnector : SoapHttpClientProtocol {

        /// <summary>
        /// XML-Namespace der Operationen und Typen des Connector-Dienstes
        /// </summary>
        public const string Namespace = "http://connector.auriga.valsaria.com";

        /// <summary>
        /// Wrapped literal style with an empty action: the request is one element named after the
        /// method in Namespace, with each argument as an unqualified child named after its
        /// parameter, so parameter names are part of the contract.
        /// </summary>
        [LogExtension()]
        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("reserveDeviceReturn", Form = XmlSchemaForm.Unqualified)]
        public ReserveVCIDevice reserveDevice([XmlElement(Form = XmlSchemaForm.Unqualified)] string id, [XmlElement(Form = XmlSchemaForm.Unqualified)] string owner, [XmlElement(Form = XmlSchemaForm.Unqualified)] int duration) {
            // Index 0 holds the reserveDeviceReturn element; a SOAP fault comes back as a
            // SoapException from Invoke, not as a result.
            object[] results = this.Invoke("reserveDevice", new object[] { id, owner, duration });
            return (ReserveVCIDevice)results[0];
        }

        [LogExtension()]
        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("getDeviceInformationReturn", Form = XmlSchemaForm.Unqualified)]
        public DeviceInformation getDeviceInformation() {
            // Sends an empty argument array, so the request element has no children.
            object[] results = this.Invoke("getDeviceInformation", new object[0]);
            return (DeviceInformation)results[0];
        }

        [LogExtension()]
        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("releaseDeviceReturn", Form = XmlSchemaForm.Unqualified)]
        public ReleaseVCIDevice releaseDevice([XmlElement(Form = XmlSchemaForm.Unqualified)] string id, [XmlElement(Form = XmlSchemaForm.Unqualified)] long handle) {
            object[] results = this.Invoke("releaseDevice", new object[] { id, handle });
            return (ReleaseVCIDevice)results[0];
        }
    }
}
