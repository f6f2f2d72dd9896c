using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6ProfilCam2_PseudoColor_Options
{
    private byte colorCombinationField;

    private byte thresholdField;

    private byte steepnessField;

    private bool correctionField;

    public byte ColorCombination
    {
        get
        {
            return this.colorCombinationField;
        }
        set
        {
            this.colorCombinationField = value;
        }
    }

    public byte Threshold
    {
        get
        {
            return this.thresholdField;
        }
        set
        {
            this.thresholdField = value;
        }
    }

    public byte Steepness
    {
        get
        {
            return this.steepnessField;
        }
        set
        {
            this.steepnessField = value;
        }
    }

    public bool Correction
    {
        get
        {
            return this.correctionField;
        }
        set
        {
            this.correctionField = value;
        }
    }
}
