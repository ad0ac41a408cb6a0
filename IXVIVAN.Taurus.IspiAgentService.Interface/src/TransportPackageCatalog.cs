namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TransportPackageCatalog : Bean
    {

        private TransportPackage[] transportPackageField;

        [System.Xml.Serialization.XmlElementAttribute("transportPackage", IsNullable = true, Order = 0)]
        public TransportPackage[] transportPackage
        {
            get
            {
                return this.transportPackageField;
            }
            set
            {
                this.transportPackageField = value;
            }
        }
    }
}
