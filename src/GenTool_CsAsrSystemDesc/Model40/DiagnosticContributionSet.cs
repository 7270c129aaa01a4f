/*
 * Records which ECU instances a diagnostic contribution set applies to, along with its
 * service-table references. Each is kept in a sorted dictionary keyed by makeKey of the element's
 * short name. Adding an ECU ignores null and repeats, while creating a table reference returns
 * null for a null table or for a name already present; GetDiagnosticServiceTableRefConditional
 * finds the reference again through the same key. The list properties copy the dictionary values
 * in key order. ECU registration for extraction goes through a separate Extractable with no
 * dependents and is kept apart from the ECU instances held here.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class DiagnosticContributionSet : Identifiable, IDiagnosticContributionSet
  {
    private readonly Extractable extractable;

    public DiagnosticContributionSet(string package, string shortName, string desc)
      : base(package, shortName, desc)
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

    public void AddEcuInstance(IEcuInstance ecuInstance)
    {
      if (ecuInstance == null)
      {
        return;
      }

      // The key comes from the short name only, so two distinct ECU instances with the same short
      // name count as one and the later one is not stored.
      string key = makeKey(ecuInstance.ShortName);
      if (allEcuInstances.ContainsKey(key))
      {
        return; // EcuInstance already added;
      }

      allEcuInstances.Add(key, ecuInstance);
    }

    public bool ContainsEcuInstance(IEcuInstance ecuInstance)
    {
      if (ecuInstance == null)
      {
        return false;
      }

      string key = makeKey(ecuInstance.ShortName);
      // This matches by short-name key, not by reference, so a different object carrying an added
      // ECU's short name also returns true.
      return allEcuInstances.ContainsKey(key); // is EcuInstance added?;
    }

    public List<IEcuInstance> EcuInstances
    {
      get 
      {
        List<IEcuInstance> lst = new List<IEcuInstance>();
        foreach (KeyValuePair<string, IEcuInstance> kvp in allEcuInstances)
        {
          lst.Add(kvp.Value);
        }
        return lst;
      }
    }
    private readonly SortedDictionary<string, IEcuInstance> allEcuInstances = new SortedDictionary<string, IEcuInstance>();

    //
    // DiagnosticServiceTableRefConditionals
    //
    public IDiagnosticServiceTableRefConditional CreateDiagnosticServiceTableRefConditional(
      IDiagnosticServiceTable diagnosticServiceTable
      )
    {
      if (diagnosticServiceTable == null)
      {
        return null;
      }

      string key = makeKey(diagnosticServiceTable.ShortName);
      DiagnosticServiceTableRefConditional diagnosticServiceTableRefConditional;
      // Null is returned both for a null table and for a duplicate, so the result can't tell the
      // two apart; use the Get method to fetch an existing reference.
      if (allDiagnosticServiceTableRefConditionals.TryGetValue(key, out diagnosticServiceTableRefConditional))
      {
        return null; // already exists;
      }

      diagnosticServiceTableRefConditional = new DiagnosticServiceTableRefConditional(
        diagnosticServiceTable
        );

      allDiagnosticServiceTableRefConditionals.Add(key, diagnosticServiceTableRefConditional);


      return diagnosticServiceTableRefConditional;
    }

    public IDiagnosticServiceTableRefConditional GetDiagnosticServiceTableRefConditional(
      IDiagnosticServiceTable diagnosticServiceTable
      )
    {
      if (diagnosticServiceTable == null)
      {
        return null;
      }

      string key = makeKey(diagnosticServiceTable.ShortName);
      DiagnosticServiceTableRefConditional diagnosticServiceTableRefConditional;
      allDiagnosticServiceTableRefConditionals.TryGetValue(key, out diagnosticServiceTableRefConditional);

      return diagnosticServiceTableRefConditional;
    }

    public List<IDiagnosticServiceTableRefConditional> DiagnosticServiceTableRefConditionals
    {
      get
      {
        List<IDiagnosticServiceTableRefConditional> lst = new List<IDiagnosticServiceTableRefConditional>();
        foreach (KeyValuePair<string, DiagnosticServiceTableRefConditional> kvp in allDiagnosticServiceTableRefConditionals)
        {
          lst.Add(kvp.Value);
        }
        return lst;
      }
    }
    private readonly SortedDictionary<string, DiagnosticServiceTableRefConditional> allDiagnosticServiceTableRefConditionals = new SortedDictionary<string, DiagnosticServiceTableRefConditional>();

  }
}
