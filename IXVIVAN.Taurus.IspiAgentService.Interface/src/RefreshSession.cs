namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
	public class RefreshSession {
		
		private  short errorField 	 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  short error { 
			get { return errorField ;}
			set {  errorField = value;}
		}
	}
}
