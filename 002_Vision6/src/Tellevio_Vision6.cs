using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class Tellevio_Vision6
{
    private Tellevio_Vision6Profil[] profilField;

    private Tellevio_Vision6Einstellungen einstellungenField;

    [System.Xml.Serialization.XmlElementAttribute("Profil")]
    public Tellevio_Vision6Profil[] Profil
    {
        get
        {
            return this.profilField;
        }
        set
        {
            this.profilField = value;
        }
    }

    public Tellevio_Vision6Einstellungen Einstellungen
    {
        get
        {
            return this.einstellungenField;
        }
        set
        {
            this.einstellungenField = value;
        }
    }
}
