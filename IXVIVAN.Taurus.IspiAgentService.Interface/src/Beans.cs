/*
 * Declares memberless serializable types that give the agent interface its XML type names and
 * namespaces. Each class inherits whatever its base declares (Bean, Configuration,
 * DeviceInformation or ServiceUser). Most sit in the wsm beans namespace and three in the
 * jetstream beans namespace. The last two sit in the manager namespace and have no base class.
 * Because they add no members, serializing one writes only the inherited content, and reading one
 * skips any child element that no base declares.
 */
using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	// Beans, die der Agent kennt, deren Inhalt hier aber niemand liest: sie werden nur als
	// Typen (XmlInclude, Parameter und Rückgabewerte) gebraucht.
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class EventTriggerCatalog : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class EventTrigger : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class MediaMetaData : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class FileSystemInformation : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class IsidTestProtocol : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class EnvironmentItem : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class EnvironmentProject : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class MediaStatus : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class ISTAPFile : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class MonitoringStatusItemDetail : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class MonitoringStatusItem : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class MonitoringStatus : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class ISPSConfig : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class ISSSConfig : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class IsidConfig : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class DocumentShareConfiguration : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class Message : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class FscSchemaRef : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class EnvironmentStorageItem : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class LanguagePack : Bean {
	}

	/// <summary>
	/// The Fbk types take the jetstream namespace, so their elements are qualified differently from
	/// the wsm beans above; moving one to the other namespace changes which incoming XML it
	/// matches.
	/// </summary>
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/jetstream")]
	[Serializable()]
	public class FbkItems : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/jetstream")]
	[Serializable()]
	public class FbkItem : Bean {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/jetstream")]
	[Serializable()]
	public class FbkItemCombination : Bean {
	}

	/// <summary>
	/// These four derive from Configuration, not Bean, so they carry Configuration's members and
	/// can stand wherever a Configuration is expected.
	/// </summary>
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class DvdRomConfiguration : Configuration {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class HarddiskConfiguration : Configuration {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class ISTAPInventory : Configuration {
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class HardwareInformation : Configuration {
	}

	/// <summary>
	/// The base resolves within this namespace and not to IIvmConnector.DeviceInformation, because
	/// that namespace is not imported here.
	/// </summary>
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class ItoolsDeviceConfiguration : DeviceInformation {
	}

	/// <summary>
	/// Deriving from ServiceUser gives the object that setDmsConfiguration takes and the Dealer
	/// getters return all of ServiceUser's members.
	/// </summary>
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class DmsConfiguration : ServiceUser {
	}

	/// <summary>
	/// TypeName keeps the XML name Message in the manager namespace, while the C# name differs from
	/// the wsm Message bean above so both fit in one C# namespace; ivmGetMessages returns this
	/// type.
	/// </summary>
	[XmlType(TypeName = "Message", Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	public class Message1 {
	}

	/// <summary>
	/// Neither this nor Message1 derives from Bean, so they carry no inherited members at all.
	/// </summary>
	[XmlType(Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	public class ExecuteGenericCommandResult {
	}
}
