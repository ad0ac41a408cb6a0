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
	public class PrintJob : Bean {
		
		private  int idField 		 ;
		private  string printerField 		 ;
		private  string documentField 		 ;
		private  string statusTextField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  int id { 
			get { return idField ;}
			set {  idField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string printer { 
			get { return printerField ;}
			set {  printerField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  string document { 
			get { return documentField ;}
			set {  documentField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public  string statusText { 
			get { return statusTextField ;}
			set {  statusTextField = value;}
		}
	}
}
