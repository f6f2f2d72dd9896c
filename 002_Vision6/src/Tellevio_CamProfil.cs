using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class Tellevio_CamProfil
{
    private ushort camIDField;

    private ushort zoomPositionField;

    private bool digitalZoomField;

    private bool digiZoomModeField;

    private ushort focusPositionField;

    private ushort focusNearLimitField;

    private bool autoFocusField;

    private bool autoFocusSensitivityField;

    private byte autoFocusModeField;

    private byte exposureModeField;

    private byte brightPositionField;

    private byte gainPositionField;

    private byte irisPositionField;

    private byte shutterPositionField;

    private byte rGainPositionField;

    private byte bGainPositionField;

    private byte aperturePositionField;

    private byte pictureEffectField;

    private byte whiteBalanceModeField;

    private byte colorGainField;

    private byte colorHueField;

    private bool exposureCompField;

    private byte exposureCompPositionField;

    private bool slowShutterField;

    private bool backlightField;

    private bool spiegelnField;

    private bool kopfstellenField;

    private bool spotAEField;

    private bool freezeModeField;

    public ushort CamID
    {
        get
        {
            return this.camIDField;
        }
        set
        {
            this.camIDField = value;
        }
    }

    public ushort ZoomPosition
    {
        get
        {
            return this.zoomPositionField;
        }
        set
        {
            this.zoomPositionField = value;
        }
    }

    public bool DigitalZoom
    {
        get
        {
            return this.digitalZoomField;
        }
        set
        {
            this.digitalZoomField = value;
        }
    }

    public bool DigiZoomMode
    {
        get
        {
            return this.digiZoomModeField;
        }
        set
        {
            this.digiZoomModeField = value;
        }
    }

    public ushort FocusPosition
    {
        get
        {
            return this.focusPositionField;
        }
        set
        {
            this.focusPositionField = value;
        }
    }

    public ushort FocusNearLimit
    {
        get
        {
            return this.focusNearLimitField;
        }
        set
        {
            this.focusNearLimitField = value;
        }
    }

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

    public bool AutoFocusSensitivity
    {
        get
        {
            return this.autoFocusSensitivityField;
        }
        set
        {
            this.autoFocusSensitivityField = value;
        }
    }

    public byte AutoFocusMode
    {
        get
        {
            return this.autoFocusModeField;
        }
        set
        {
            this.autoFocusModeField = value;
        }
    }

    public byte ExposureMode
    {
        get
        {
            return this.exposureModeField;
        }
        set
        {
            this.exposureModeField = value;
        }
    }

    public byte BrightPosition
    {
        get
        {
            return this.brightPositionField;
        }
        set
        {
            this.brightPositionField = value;
        }
    }

    public byte GainPosition
    {
        get
        {
            return this.gainPositionField;
        }
        set
        {
            this.gainPositionField = value;
        }
    }

    public byte IrisPosition
    {
        get
        {
            return this.irisPositionField;
        }
        set
        {
            this.irisPositionField = value;
        }
    }

    public byte ShutterPosition
    {
        get
        {
            return this.shutterPositionField;
        }
        set
        {
            this.shutterPositionField = value;
        }
    }

    public byte RGainPosition
    {
        get
        {
            return this.rGainPositionField;
        }
        set
        {
            this.rGainPositionField = value;
        }
    }

    public byte BGainPosition
    {
        get
        {
            return this.bGainPositionField;
        }
        set
        {
            this.bGainPositionField = value;
        }
    }

    public byte AperturePosition
    {
        get
        {
            return this.aperturePositionField;
        }
        set
        {
            this.aperturePositionField = value;
        }
    }

    public byte PictureEffect
    {
        get
        {
            return this.pictureEffectField;
        }
        set
        {
            this.pictureEffectField = value;
        }
    }

    public byte WhiteBalanceMode
    {
        get
        {
            return this.whiteBalanceModeField;
        }
        set
        {
            this.whiteBalanceModeField = value;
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

    public bool ExposureComp
    {
        get
        {
            return this.exposureCompField;
        }
        set
        {
            this.exposureCompField = value;
        }
    }

    public byte ExposureCompPosition
    {
        get
        {
            return this.exposureCompPositionField;
        }
        set
        {
            this.exposureCompPositionField = value;
        }
    }

    public bool SlowShutter
    {
        get
        {
            return this.slowShutterField;
        }
        set
        {
            this.slowShutterField = value;
        }
    }

    public bool Backlight
    {
        get
        {
            return this.backlightField;
        }
        set
        {
            this.backlightField = value;
        }
    }

    public bool Spiegeln
    {
        get
        {
            return this.spiegelnField;
        }
        set
        {
            this.spiegelnField = value;
        }
    }

    public bool Kopfstellen
    {
        get
        {
            return this.kopfstellenField;
        }
        set
        {
            this.kopfstellenField = value;
        }
    }

    public bool SpotAE
    {
        get
        {
            return this.spotAEField;
        }
        set
        {
            this.spotAEField = value;
        }
    }

    public bool FreezeMode
    {
        get
        {
            return this.freezeModeField;
        }
        set
        {
            this.freezeModeField = value;
        }
    }
}
