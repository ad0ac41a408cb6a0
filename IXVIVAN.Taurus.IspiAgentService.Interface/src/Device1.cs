using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(TypeName = "Device", Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class Device1 {
		private short accuField;
		private Channel[] channelsField;
		private string colorField;
		private UUID domainIDField;
		private short firmwareField;
		private string idField;
		private short kl15Field;
		private short kl30Field;
		private string nameField;
		private string serialField;
		private short stateField;
		private short typeField;
		private string vinField;
		[XmlElement(Order = 0)]
		public short accu {
			get { return this.accuField; }
			set { this.accuField = value; }
		}

		[XmlArray(Order = 1)]
		public Channel[] channels {
			get { return this.channelsField; }
			set { this.channelsField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public string color {
			get { return this.colorField; }
			set { this.colorField = value; }
		}

		[XmlElement(IsNullable = true, Order = 3)]
		public UUID domainID {
			get { return this.domainIDField; }
			set { this.domainIDField = value; }
		}

		[XmlElement(Order = 4)]
		public short firmware {
			get { return this.firmwareField; }
			set { this.firmwareField = value; }
		}

		[XmlElement(IsNullable = true, Order = 5)]
		public string id {
			get { return this.idField; }
			set { this.idField = value; }
		}

		[XmlElement(Order = 6)]
		public short kl15 {
			get { return this.kl15Field; }
			set { this.kl15Field = value; }
		}

		[XmlElement(Order = 7)]
		public short kl30 {
			get { return this.kl30Field; }
			set { this.kl30Field = value; }
		}

		[XmlElement(IsNullable = true, Order = 8)]
		public string name {
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		[XmlElement(IsNullable = true, Order = 9)]
		public string serial {
			get { return this.serialField; }
			set { this.serialField = value; }
		}

		[XmlElement(Order = 10)]
		public short state {
			get { return this.stateField; }
			set { this.stateField = value; }
		}

		[XmlElement(Order = 11)]
		public short type {
			get { return this.typeField; }
			set { this.typeField = value; }
		}

		[XmlElement(IsNullable = true, Order = 12)]
		public string vin {
			get { return this.vinField; }
			set { this.vinField = value; }
		}
	}
}
