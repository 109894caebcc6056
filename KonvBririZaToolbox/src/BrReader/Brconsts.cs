namespace KonvBririZaToolbox.BrReader
{
    /// <summary>
    /// The type byte in front of each property value of a TPF0 component stream.
    /// </summary>
    public enum Brconsts : byte
    {
        BrTypeNull = 0,
        BrTypeByte = 2,
        BrTypeInteger16 = 3,
        BrTypeInteger = 4,
        BrTypeOaDate = 5,
        BrTypeString8 = 6,
        BrTypeString8A = 7,
        BrTypeBooleanFalse = 8,
        BrTypeBooleanTrue = 9,
        BrTypeString32 = 12,
        BrTypeDateTime = 17,
        BrTypeString8Encoding = 18,
        BrTypeXml = 20
    }

    /// <summary>
    /// The kind of one object in an archive: a component stream or a list of name=value strings.
    /// </summary>
    public enum ObjektTyper
    {
        OtKomponent = 0,
        OtStrenge = 1
    }

    public enum TuCompressionLevel
    {
        ClNone,
        ClFastest,
        ClDefault,
        ClMax
    }
}
