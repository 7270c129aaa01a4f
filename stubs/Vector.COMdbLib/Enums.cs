// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// Enumerations; members that the callers spell in several ways are aliases of one value.

namespace Vector.COMdbLib
{
    public enum OpenDatabaseResult
    {
        NoError = 0,
        blfOpenDatabaseNoErr = NoError,
        OtherOD_Error = 1
    }

    public enum EncodingForNETStringConversionsConfiguration
    {
        UTF8String = 0
    }

    // data type of an attribute definition (DBC BA_DEF_) and of its values
    public enum COMdbLibDataType
    {
        COMdbLibDataTypeInteger = 0,
        COMdbLibDataTypeHex = 1,
        COMdbLibDataTypeFloat = 2,
        COMdbLibDataTypeString = 3,
        COMdbLibDataTypeEnumeration = 4,
        AtvtString = COMdbLibDataTypeString,
        AtvtEnum = COMdbLibDataTypeEnumeration
    }

    // value type of a signal (DBC SIG_VALTYPE_); integers are signed or unsigned as ISignal.IsSigned says
    public enum RuntimeValueType
    {
        Int = 0,
        Unsigned = Int,
        SignedIntValue = Int,
        Single = 1,
        Float = Single,
        FloatValue = Single,
        Double = 2,
        DoubleValue = Double
    }

    public enum ByteOrder
    {
        Intel = 0,
        Motorola = 1
    }

    public enum LinChecksumModel
    {
        Classic = 0,
        Enhanced = 1
    }

    // LIN version a LIN_protocol_version is based on
    public enum LINBaseProtocolVersion
    {
        LBPVLIN13 = 0,
        LBPVLIN20 = 1,
        LBPVLIN21 = 2,
        LBPVLIN22 = 3,
        LINBASEPROTVERSION_V13 = LBPVLIN13,
        LINBASEPROTVERSION_V21 = LBPVLIN21
    }
}
