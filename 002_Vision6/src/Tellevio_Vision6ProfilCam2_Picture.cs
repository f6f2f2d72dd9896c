using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6ProfilCam2_Picture
{
    private byte rotationField;

    private byte modusField;

    private bool stabilisatorField;

    private byte abweichungField;

    private byte toleranzField;

    private Tellevio_Vision6ProfilCam2_PictureRealColor realColorField;

    private Tellevio_Vision6ProfilCam2_PictureGrayscale grayscaleField;

    private Tellevio_Vision6ProfilCam2_PicturePseudoColor pseudoColorField;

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

    public Tellevio_Vision6ProfilCam2_PictureRealColor RealColor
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

    public Tellevio_Vision6ProfilCam2_PictureGrayscale Grayscale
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

    public Tellevio_Vision6ProfilCam2_PicturePseudoColor PseudoColor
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
