namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
	public class Printer : Bean {
		
		private  string nameField 		 ;
		private  string locationField 		 ;
		private  bool networkPrinterField 		 ;
		private  bool sharedField 		 ;
		private  string shareNameField 		 ;
		private  PrinterPort portField 		 ;
		private  PrinterDriver driverField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string name { 
			get { return nameField ;}
			set {  nameField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string location { 
			get { return locationField ;}
			set {  locationField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  bool networkPrinter { 
			get { return networkPrinterField ;}
			set {  networkPrinterField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public  bool shared { 
			get { return sharedField ;}
			set {  sharedField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public  string shareName { 
			get { return shareNameField ;}
			set {  shareNameField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=5)]
		public  PrinterPort port { 
			get { return portField ;}
			set {  portField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=6)]
		public  PrinterDriver driver { 
			get { return driverField ;}
			set {  driverField = value;}
		}
	}
}
