/*
 * Pairs an application data type with an implementation data type. Both are given to the
 * Extractable as dependents, so registering an ECU on the map also registers it on each non-null
 * data type.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class DataTypeMap : ArObject, IDataTypeMap
  {
    private readonly Extractable extractable;

    public DataTypeMap(
      IApplicationDataType applicationDataType,
      IImplementationDataType implementationDataType
      )
    {
      // Extractable skips null dependents, so a map missing either side can still register ECUs.
      extractable = new Extractable(applicationDataType, implementationDataType);

      this.applicationDataType = applicationDataType;
      this.implementationDataType = implementationDataType;
    }

    public void RegisterEcu(IEcuInstance ecuInstance)
    {
      extractable.RegisterEcu(ecuInstance);
    }

    public List<IEcuInstance> RegisteredEcus
    {
      get { return extractable.RegisteredEcus; }
    }

    public IApplicationDataType ApplicationDataType
    {
      get { return applicationDataType; }
    }

    public IImplementationDataType ImplementationDataType
    {
      get { return implementationDataType; }
    }

    private readonly IApplicationDataType applicationDataType;
    private readonly IImplementationDataType implementationDataType;
  }
}
