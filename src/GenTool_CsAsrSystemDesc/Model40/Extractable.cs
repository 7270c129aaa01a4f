/*
 * Tracks which ECU instances an element is registered for and passes each new registration on to
 * the dependent elements given at construction. Null dependents are dropped when the object is
 * built.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class Extractable : IExtractable
  {
    private readonly List<IEcuInstance> registeredEcus = new List<IEcuInstance>();
    private readonly List<IExtractable> dependentExtractables = new List<IExtractable>();

    public Extractable(params IExtractable[] dependentExtractables)
    {
      foreach (IExtractable dependentExtractable in dependentExtractables)
      {
        if (dependentExtractable != null)
        {
          this.dependentExtractables.Add(dependentExtractable);
        }
      }
    }

    public void RegisterEcu(IEcuInstance ecuInstance)
    {
      // The early return makes repeat registration a no-op and also stops propagation, so shared
      // dependents and cycles are visited once per ECU.
      if (registeredEcus.Contains(ecuInstance))
      {
        return;
      }

      // register
      registeredEcus.Add(ecuInstance);

      // propagate
      foreach (IExtractable extractable in dependentExtractables)
      {
        extractable.RegisterEcu(ecuInstance);
      }
    }

    public List<IEcuInstance> RegisteredEcus
    {
      get { return registeredEcus; }
    }
  }
}
