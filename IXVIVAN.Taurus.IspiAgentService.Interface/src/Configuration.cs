using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Xml.Serialization;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    [XmlIncludeAttribute(typeof(UpdateConfiguration))]
    [XmlIncludeAttribute(typeof(DeviceRuntimeConfiguration))]
    [XmlIncludeAttribute(typeof(IbaseConfiguration))]
    [XmlIncludeAttribute(typeof(OssInfo4Istap))]
    [XmlIncludeAttribute(typeof(PXEBootDevice))]
    [XmlIncludeAttribute(typeof(WsmConfigurationSpec))]
    [XmlIncludeAttribute(typeof(WsmConfiguration))]
    [XmlIncludeAttribute(typeof(DhcpConfiguration))]
    [XmlIncludeAttribute(typeof(ISTAPInventory))]
    [XmlIncludeAttribute(typeof(WsmWlanCertificates))]
    [XmlIncludeAttribute(typeof(ClusterConfiguration))]
    [XmlIncludeAttribute(typeof(NetworkConfiguration))]
    [XmlIncludeAttribute(typeof(NicConfiguration))]
    [XmlIncludeAttribute(typeof(HardwareInformation))]
    [XmlIncludeAttribute(typeof(DeviceDetails))]
    [XmlIncludeAttribute(typeof(ProxyConfiguration))]
    [XmlIncludeAttribute(typeof(ScsiConfiguration))]
    [XmlIncludeAttribute(typeof(UpdateConfigurationExt))]
    [XmlIncludeAttribute(typeof(NtpConfiguration))]
    [XmlIncludeAttribute(typeof(VirtualMachine))]
    [XmlIncludeAttribute(typeof(DvdRomConfiguration))]
    [XmlIncludeAttribute(typeof(HarddiskConfiguration))]
    public abstract class Configuration : Bean {
    }
}
