using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6ProfilCam2_PictureRealColor
{
    private byte brightnesField;

    private byte contrastField;

    public byte Brightnes
    {
        get
        {
            return this.brightnesField;
        }
        set
        {
            this.brightnesField = value;
        }
    }

    public byte Contrast
    {
        get
        {
            return this.contrastField;
        }
        set
        {
            this.contrastField = value;
        }
    }
}
