using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6ProfilCam2_Camera
{
    private bool autoFocusField;

    private byte shutterField;

    private byte adtureField;

    private byte colorGainField;

    private byte colorHueField;

    public bool AutoFocus
    {
        get
        {
            return this.autoFocusField;
        }
        set
        {
            this.autoFocusField = value;
        }
    }

    public byte Shutter
    {
        get
        {
            return this.shutterField;
        }
        set
        {
            this.shutterField = value;
        }
    }

    public byte Adture
    {
        get
        {
            return this.adtureField;
        }
        set
        {
            this.adtureField = value;
        }
    }

    public byte ColorGain
    {
        get
        {
            return this.colorGainField;
        }
        set
        {
            this.colorGainField = value;
        }
    }

    public byte ColorHue
    {
        get
        {
            return this.colorHueField;
        }
        set
        {
            this.colorHueField = value;
        }
    }
}
