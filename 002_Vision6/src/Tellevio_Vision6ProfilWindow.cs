using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Tellevio_Vision6ProfilWindow
{
    private int topField;

    private int leftField;

    private int widthField;

    private int heightField;

    private byte windowStateField;

    private byte splitScreen_PositionField;

    private bool read_LineField;

    private int read_Line_PosField;

    public int Top
    {
        get
        {
            return this.topField;
        }
        set
        {
            this.topField = value;
        }
    }

    public int Left
    {
        get
        {
            return this.leftField;
        }
        set
        {
            this.leftField = value;
        }
    }

    public int Width
    {
        get
        {
            return this.widthField;
        }
        set
        {
            this.widthField = value;
        }
    }

    public int Height
    {
        get
        {
            return this.heightField;
        }
        set
        {
            this.heightField = value;
        }
    }

    public byte WindowState
    {
        get
        {
            return this.windowStateField;
        }
        set
        {
            this.windowStateField = value;
        }
    }

    public byte SplitScreen_Position
    {
        get
        {
            return this.splitScreen_PositionField;
        }
        set
        {
            this.splitScreen_PositionField = value;
        }
    }

    public bool Read_Line
    {
        get
        {
            return this.read_LineField;
        }
        set
        {
            this.read_LineField = value;
        }
    }

    public int Read_Line_Pos
    {
        get
        {
            return this.read_Line_PosField;
        }
        set
        {
            this.read_Line_PosField = value;
        }
    }
}
