using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6Profil
{
    private Tellevio_Vision6ProfilWindow windowField;

    private Tellevio_Vision6ProfilCamera cameraField;

    private Tellevio_Vision6ProfilPicture pictureField;

    private Tellevio_Vision6ProfilPseudoColor_Options pseudoColor_OptionsField;

    private Tellevio_Vision6ProfilKameraTeilung kameraTeilungField;

    private Tellevio_Vision6ProfilCam2_Camera cam2_CameraField;

    private Tellevio_Vision6ProfilCam2_Picture cam2_PictureField;

    private Tellevio_Vision6ProfilCam2_PseudoColor_Options cam2_PseudoColor_OptionsField;

    private byte idField;

    public Tellevio_Vision6ProfilWindow Window
    {
        get
        {
            return this.windowField;
        }
        set
        {
            this.windowField = value;
        }
    }

    public Tellevio_Vision6ProfilCamera Camera
    {
        get
        {
            return this.cameraField;
        }
        set
        {
            this.cameraField = value;
        }
    }

    public Tellevio_Vision6ProfilPicture Picture
    {
        get
        {
            return this.pictureField;
        }
        set
        {
            this.pictureField = value;
        }
    }

    public Tellevio_Vision6ProfilPseudoColor_Options PseudoColor_Options
    {
        get
        {
            return this.pseudoColor_OptionsField;
        }
        set
        {
            this.pseudoColor_OptionsField = value;
        }
    }

    public Tellevio_Vision6ProfilKameraTeilung KameraTeilung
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

    public Tellevio_Vision6ProfilCam2_Camera Cam2_Camera
    {
        get
        {
            return this.cam2_CameraField;
        }
        set
        {
            this.cam2_CameraField = value;
        }
    }

    public Tellevio_Vision6ProfilCam2_Picture Cam2_Picture
    {
        get
        {
            return this.cam2_PictureField;
        }
        set
        {
            this.cam2_PictureField = value;
        }
    }

    public Tellevio_Vision6ProfilCam2_PseudoColor_Options Cam2_PseudoColor_Options
    {
        get
        {
            return this.cam2_PseudoColor_OptionsField;
        }
        set
        {
            this.cam2_PseudoColor_OptionsField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public byte id
    {
        get
        {
            return this.idField;
        }
        set
        {
            this.idField = value;
        }
    }
}
