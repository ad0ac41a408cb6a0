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
	public class NetworkProxy : ServiceUser {
		private  string hostField ;
		private  int portField ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string host { 
			get { return hostField ;}
			set {  hostField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  int port { 
			get { return portField ;}
			set {  portField = value;}
		}
	}
}
