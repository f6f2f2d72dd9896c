using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6ProfilPicture
{
    private byte rotationField;

    private byte modusField;

    private bool stabilisatorField;

    private byte abweichungField;

    private byte toleranzField;

    private Tellevio_Vision6ProfilPictureRealColor realColorField;

    private Tellevio_Vision6ProfilPictureGrayscale grayscaleField;

    private Tellevio_Vision6ProfilPicturePseudoColor pseudoColorField;

    public byte Rotation
    {
        get
        {
            return this.rotationField;
        }
        set
        {
            this.rotationField = value;
        }
    }

    public byte Modus
    {
        get
        {
            return this.modusField;
        }
        set
        {
            this.modusField = value;
        }
    }

    public bool Stabilisator
    {
        get
        {
            return this.stabilisatorField;
        }
        set
        {
            this.stabilisatorField = value;
        }
    }

    public byte Abweichung
    {
        get
        {
            return this.abweichungField;
        }
        set
        {
            this.abweichungField = value;
        }
    }

    public byte Toleranz
    {
        get
        {
            return this.toleranzField;
        }
        set
        {
            this.toleranzField = value;
        }
    }

    public Tellevio_Vision6ProfilPictureRealColor RealColor
    {
        get
        {
            return this.realColorField;
        }
        set
        {
            this.realColorField = value;
        }
    }

    public Tellevio_Vision6ProfilPictureGrayscale Grayscale
    {
        get
        {
            return this.grayscaleField;
        }
        set
        {
            this.grayscaleField = value;
        }
    }

    public Tellevio_Vision6ProfilPicturePseudoColor PseudoColor
    {
        get
        {
            return this.pseudoColorField;
        }
        set
        {
            this.pseudoColorField = value;
        }
    }
}
