/*
 * Adds ECU registration to BaseType through an Extractable with no dependents, so registering an
 * ECU records it only on this software base type and its RegisteredEcus list.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class SwBaseType : BaseType, ISwBaseType
  {
    private readonly Extractable extractable;

    public SwBaseType(
      string package,
      string shortName,
      string desc,
      long? baseTypeSize,
      long? maxBaseTypeSize,
      BaseTypeEncoding? baseTypeEncoding
      ) : base(package, shortName, desc, baseTypeSize, maxBaseTypeSize, baseTypeEncoding)
    {
      extractable = new Extractable();
    }

    public void RegisterEcu(IEcuInstance ecuInstance)
    {
      extractable.RegisterEcu(ecuInstance);
    }

    public List<IEcuInstance> RegisteredEcus
    {
      get { return extractable.RegisteredEcus; }
    }
  }
}
