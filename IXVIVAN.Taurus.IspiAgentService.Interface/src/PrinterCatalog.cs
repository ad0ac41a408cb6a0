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
	public class PrinterCatalog : Bean {
		
		private  Printer defaultPrinterField 		 ;
		private  Printer[] printersField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  Printer defaultPrinter { 
			get { return defaultPrinterField ;}
			set {  defaultPrinterField = value;}
		}
		[System.Xml.Serialization.XmlArrayAttribute(Order=1)]
		[System.Xml.Serialization.XmlArrayItemAttribute("item")]
		public  Printer[] printers { 
			get { return printersField ;}
			set {  printersField = value;}
		}
	}
}
