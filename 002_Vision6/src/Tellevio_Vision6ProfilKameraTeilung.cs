using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6ProfilKameraTeilung
{
    private byte kameraTeilungField;

    private byte pIP_PosField;

    private byte pIP_SizeField;

    public byte KameraTeilung
    {
        get
        {
            return this.kameraTeilungField;
        }
        set
        {
            this.kameraTeilungField = value;
        }
    }

    public byte PIP_Pos
    {
        get
        {
            return this.pIP_PosField;
        }
        set
        {
            this.pIP_PosField = value;
        }
    }

    public byte PIP_Size
    {
        get
        {
            return this.pIP_SizeField;
        }
        set
        {
            this.pIP_SizeField = value;
        }
    }
}
