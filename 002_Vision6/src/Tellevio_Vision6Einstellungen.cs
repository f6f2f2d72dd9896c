using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6Einstellungen
{
    private bool autoFocus_PrimFktField;

    private bool autoFocus_AutoFktField;

    private bool oneTwo_PrimFktField;

    private bool rightClickZoomField;

    private bool camSoundField;

    private bool grayscale_availableField;

    private string mK1_KeyField;

    private bool powerManagementField;

    private byte profilesField;

    private uint protocolField;

    private string saveImageFolderField;

    private byte saveImageFormatField;

    private byte sizeField;

    private bool tabletModusField;

    private double transparenzField;

    private byte display_Dark_TimeField;

    private byte display_Power_TimeField;

    private byte power_Off_TimeField;

    private bool wireLessCamField;

    private bool wireLessCam_AutoConnectField;

    private byte wireLessCam_DisconnectedScannIntervallField;

    private byte wireLessCam_ConnectedScannIntervallField;

    private string wireLessCam_KeyField;

    private uint cCU_Offset_TopField;

    private uint cCU_Offset_LeftField;

    private bool pAL_ModeField;

    private bool highResMode_CCUField;

    private bool highResMode_MKIField;

    public bool AutoFocus_PrimFkt
    {
        get
        {
            return this.autoFocus_PrimFktField;
        }
        set
        {
            this.autoFocus_PrimFktField = value;
        }
    }

    public bool AutoFocus_AutoFkt
    {
        get
        {
            return this.autoFocus_AutoFktField;
        }
        set
        {
            this.autoFocus_AutoFktField = value;
        }
    }

    public bool OneTwo_PrimFkt
    {
        get
        {
            return this.oneTwo_PrimFktField;
        }
        set
        {
            this.oneTwo_PrimFktField = value;
        }
    }

    public bool RightClickZoom
    {
        get
        {
            return this.rightClickZoomField;
        }
        set
        {
            this.rightClickZoomField = value;
        }
    }

    public bool CamSound
    {
        get
        {
            return this.camSoundField;
        }
        set
        {
            this.camSoundField = value;
        }
    }

    public bool Grayscale_available
    {
        get
        {
            return this.grayscale_availableField;
        }
        set
        {
            this.grayscale_availableField = value;
        }
    }

    public string MK1_Key
    {
        get
        {
            return this.mK1_KeyField;
        }
        set
        {
            this.mK1_KeyField = value;
        }
    }

    public bool PowerManagement
    {
        get
        {
            return this.powerManagementField;
        }
        set
        {
            this.powerManagementField = value;
        }
    }

    public byte Profiles
    {
        get
        {
            return this.profilesField;
        }
        set
        {
            this.profilesField = value;
        }
    }

    public uint Protocol
    {
        get
        {
            return this.protocolField;
        }
        set
        {
            this.protocolField = value;
        }
    }

    public string SaveImageFolder
    {
        get
        {
            return this.saveImageFolderField;
        }
        set
        {
            this.saveImageFolderField = value;
        }
    }

    public byte SaveImageFormat
    {
        get
        {
            return this.saveImageFormatField;
        }
        set
        {
            this.saveImageFormatField = value;
        }
    }

    public byte Size
    {
        get
        {
            return this.sizeField;
        }
        set
        {
            this.sizeField = value;
        }
    }

    public bool TabletModus
    {
        get
        {
            return this.tabletModusField;
        }
        set
        {
            this.tabletModusField = value;
        }
    }

    public double Transparenz
    {
        get
        {
            return this.transparenzField;
        }
        set
        {
            this.transparenzField = value;
        }
    }

    public byte Display_Dark_Time
    {
        get
        {
            return this.display_Dark_TimeField;
        }
        set
        {
            this.display_Dark_TimeField = value;
        }
    }

    public byte Display_Power_Time
    {
        get
        {
            return this.display_Power_TimeField;
        }
        set
        {
            this.display_Power_TimeField = value;
        }
    }

    public byte Power_Off_Time
    {
        get
        {
            return this.power_Off_TimeField;
        }
        set
        {
            this.power_Off_TimeField = value;
        }
    }

    public bool WireLessCam
    {
        get
        {
            return this.wireLessCamField;
        }
        set
        {
            this.wireLessCamField = value;
        }
    }

    public bool WireLessCam_AutoConnect
    {
        get
        {
            return this.wireLessCam_AutoConnectField;
        }
        set
        {
            this.wireLessCam_AutoConnectField = value;
        }
    }

    public byte WireLessCam_DisconnectedScannIntervall
    {
        get
        {
            return this.wireLessCam_DisconnectedScannIntervallField;
        }
        set
        {
            this.wireLessCam_DisconnectedScannIntervallField = value;
        }
    }

    public byte WireLessCam_ConnectedScannIntervall
    {
        get
        {
            return this.wireLessCam_ConnectedScannIntervallField;
        }
        set
        {
            this.wireLessCam_ConnectedScannIntervallField = value;
        }
    }

    public string WireLessCam_Key
    {
        get
        {
            return this.wireLessCam_KeyField;
        }
        set
        {
            this.wireLessCam_KeyField = value;
        }
    }

    public uint CCU_Offset_Top
    {
        get
        {
            return this.cCU_Offset_TopField;
        }
        set
        {
            this.cCU_Offset_TopField = value;
        }
    }

    public uint CCU_Offset_Left
    {
        get
        {
            return this.cCU_Offset_LeftField;
        }
        set
        {
            this.cCU_Offset_LeftField = value;
        }
    }

    public bool PAL_Mode
    {
        get
        {
            return this.pAL_ModeField;
        }
        set
        {
            this.pAL_ModeField = value;
        }
    }

    public bool HighResMode_CCU
    {
        get
        {
            return this.highResMode_CCUField;
        }
        set
        {
            this.highResMode_CCUField = value;
        }
    }

    public bool HighResMode_MKI
    {
        get
        {
            return this.highResMode_MKIField;
        }
        set
        {
            this.highResMode_MKIField = value;
        }
    }
}
