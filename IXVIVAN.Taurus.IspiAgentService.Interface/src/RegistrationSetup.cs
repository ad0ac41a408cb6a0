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
	public class RegistrationSetup : Bean {
		
		private  string environmentField 		 ;
		private  string locationField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string environment { 
			get { return environmentField ;}
			set {  environmentField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string location { 
			get { return locationField ;}
			set {  locationField = value;}
		}
	}
}
