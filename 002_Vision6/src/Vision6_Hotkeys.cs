using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class Vision6_Hotkeys
{
    private Vision6_HotkeysHotkey[] hotkeyField;

    [System.Xml.Serialization.XmlElementAttribute("Hotkey")]
    public Vision6_HotkeysHotkey[] Hotkey
    {
        get
        {
            return this.hotkeyField;
        }
        set
        {
            this.hotkeyField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class Vision6_HotkeysHotkey
{
    private string nameField;

    private Modifiers[] modifierField;

    private byte keyField;

    private bool aktivatedField;

    private byte idField;

    public string Name
    {
        get
        {
            return this.nameField;
        }
        set
        {
            this.nameField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Modifier")]
    public Modifiers[] Modifier
    {
        get
        {
            return this.modifierField;
        }
        set
        {
            this.modifierField = value;
        }
    }

    public byte Key
    {
        get
        {
            return this.keyField;
        }
        set
        {
            this.keyField = value;
        }
    }

    public bool Aktivated
    {
        get
        {
            return this.aktivatedField;
        }
        set
        {
            this.aktivatedField = value;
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

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
public enum Modifiers
{
    MOD_ALT,

    MOD_CONTROL,

    MOD_Shift,

    MOD_Window,

    MOD_NOREPEAT,
}
