using System.Xml.Serialization;

namespace com.vector.licenselib.model {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vector:schema:license")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:vector:schema:license", IsNullable=false)]
    public class license {
        
        private delivery[] deliveriesField;
        
        private paramset[] paramsetField;
        
        private licenseVersion versionField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public delivery[] deliveries {
            get {
                return this.deliveriesField;
            }
            set {
                this.deliveriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paramset")]
        public paramset[] paramset {
            get {
                return this.paramsetField;
            }
            set {
                this.paramsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public licenseVersion version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vector:schema:license")]
    public class delivery {
        
        private string subprojectnumberField;
        
        private string deliverynumberField;
        
        private string sipnumberField;
        
        private string customernameField;
        
        private string customerprogramnameField;

        private string orderedderivativeField;

        private bool showbetadisclaimerField;
        
        private bool showbetadisclaimerFieldSpecified;

        private string supportemailField;

        private string[] usagerestrictionField;
        
        private string expirydateField;
        
        private string idField;
        
        public string subprojectnumber {
            get {
                return this.subprojectnumberField;
            }
            set {
                this.subprojectnumberField = value;
            }
        }
        
        public string deliverynumber {
            get {
                return this.deliverynumberField;
            }
            set {
                this.deliverynumberField = value;
            }
        }
        
        public string sipnumber {
            get {
                return this.sipnumberField;
            }
            set {
                this.sipnumberField = value;
            }
        }
        
        public string customername {
            get {
                return this.customernameField;
            }
            set {
                this.customernameField = value;
            }
        }
        
        public string customerprogramname {
            get {
                return this.customerprogramnameField;
            }
            set {
                this.customerprogramnameField = value;
            }
        }
        
        public string orderedderivative {
            get {
                return this.orderedderivativeField;
            }
            set {
                this.orderedderivativeField = value;
            }
        }
        
        public bool showbetadisclaimer {
            get {
                return this.showbetadisclaimerField;
            }
            set {
                this.showbetadisclaimerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool showbetadisclaimerSpecified {
            get {
                return this.showbetadisclaimerFieldSpecified;
            }
            set {
                this.showbetadisclaimerFieldSpecified = value;
            }
        }
        
        public string supportemail {
            get {
                return this.supportemailField;
            }
            set {
                this.supportemailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("restrictionitem", IsNullable=false)]
        public string[] usagerestriction {
            get {
                return this.usagerestrictionField;
            }
            set {
                this.usagerestrictionField = value;
            }
        }
        
        public string expirydate {
            get {
                return this.expirydateField;
            }
            set {
                this.expirydateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vector:schema:license")]
    public class param {
        
        private string keyField;
        
        private string[] valueField;
        
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("value")]
        public string[] value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vector:schema:license")]
    public class paramset {
        
        private param[] paramField;
        
        private string idrefField;
        
        private string consumerField;
        
        [System.Xml.Serialization.XmlElementAttribute("param")]
        public param[] param {
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string idref {
            get {
                return this.idrefField;
            }
            set {
                this.idrefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string consumer {
            get {
                return this.consumerField;
            }
            set {
                this.consumerField = value;
            }
        }
    }
}
