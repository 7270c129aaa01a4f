/*
 * Settable J1939 node name fields, all nullable so each can be left unset. ArbitraryAddressCapable
 * is the only flag; the rest are long?.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Super Classes:
     *   ArObject
     */
    public interface IJ1939NodeName:
        IArObject
    {
        bool? ArbitraryAddressCapable { get; set; }
        long? ECUInstance { get; set; }
        long? Function { get; set; }
        long? FunctionInstance { get; set; }
        long? IdentityNumber { get; set; }
        long? IndustryGroup { get; set; }
        long? ManufacturerCode { get; set; }
        long? VehicleSystem { get; set; }
        long? VehicleSystemInstance { get; set; }
    }
}
