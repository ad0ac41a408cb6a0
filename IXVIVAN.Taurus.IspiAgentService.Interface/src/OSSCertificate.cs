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
	public class OSSCertificate : Bean {
		public OSSCertificate() {
			this.ossUserField = "OSS User";
			this.ossClientField = "OSS Client";
		}
		
		private  string ossUserField 	 ;
		private  string ossSessionIdField 	 ;
		private  string ossClientField 	 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		[System.ComponentModel.DefaultValueAttribute("OSS User")]
		public  string ossUser { 
			get { return this.ossUserField ;}
			set {  this.ossUserField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string ossSessionId { 
			get { return this.ossSessionIdField ;}
			set {  this.ossSessionIdField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		[System.ComponentModel.DefaultValueAttribute("OSS Client")]
		public  string ossClient { 
			get { return this.ossClientField ;}
			set {  this.ossClientField = value;}
		}
	}
}
