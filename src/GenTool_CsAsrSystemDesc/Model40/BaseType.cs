/*
 * Abstract base for model elements that describe a base type. The size, maximum size and encoding
 * are fixed at construction and exposed read-only, while the native declaration stays mutable and
 * starts as an empty string.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
  abstract class BaseType : Identifiable, IBaseType
  {
    private readonly long? baseTypeSize = null;
    private readonly long? maxBaseTypeSize = null;
    private readonly BaseTypeEncoding? baseTypeEncoding = null;
    private string nativeDeclaration = "";

    protected BaseType(
      string package,
      string shortName, 
      string desc,
      long? baseTypeSize,
      long? maxBaseTypeSize,
      BaseTypeEncoding? baseTypeEncoding
      ) : base(package, shortName, desc)
    {
      this.baseTypeSize = baseTypeSize;
      this.maxBaseTypeSize = maxBaseTypeSize;
      this.baseTypeEncoding = baseTypeEncoding;
    }

    public long? BaseTypeSize
    {
      get { return baseTypeSize; }
    }
    public long? MaxBaseTypeSize
    {
      get { return maxBaseTypeSize; }
    }
    public BaseTypeEncoding? BaseTypeEncoding
    {
      get { return baseTypeEncoding; }
    }

    /// <summary>
    /// This is the only settable member here, so the native declaration can be filled in after the
    /// object has been built.
    /// </summary>
    public string NativeDeclaration
    {
      get
      {
        return nativeDeclaration;
      }
      set
      {
        nativeDeclaration = value;
      }
    }
  }
}
