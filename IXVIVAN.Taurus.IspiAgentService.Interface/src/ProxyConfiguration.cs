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
	public class ProxyConfiguration : Configuration {
		public ProxyConfiguration() {
			this.portField = -1;
			this.bypassLocalsField = false;
			this.useProxyField = false;
		}
		
		private  string ipField 		 ;
		private  int portField 		 ;
		private  bool bypassLocalsField 		 ;
		private  string bypassIPsField 		 ;
		private  string usernameField 		 ;
		private  string passwordField 		 ;
		private  bool useProxyField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string ip { 
			get { return ipField ;}
			set {  ipField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  int port { 
			get { return portField ;}
			set {  portField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  bool bypassLocals { 
			get { return bypassLocalsField ;}
			set {  bypassLocalsField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public  string bypassIPs { 
			get { return bypassIPsField ;}
			set {  bypassIPsField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public  string username { 
			get { return usernameField ;}
			set {  usernameField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=5)]
		public  string password { 
			get { return passwordField ;}
			set {  passwordField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=6)]
		public  bool useProxy { 
			get { return useProxyField ;}
			set {  useProxyField = value;}
		}
	}
}
