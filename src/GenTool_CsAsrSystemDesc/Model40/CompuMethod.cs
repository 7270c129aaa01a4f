/*
 * Holds a computation method's internal-to-physical scales in three stores: plain scales and
 * text-content scales sit in sorted dictionaries keyed by a computed long id, and rational-formula
 * scales sit in a plain list. The three CreateCompuInternalToPhysScale overloads add to these
 * stores, and the first two refuse an id already present by returning null. The id puts the mask
 * in the upper 32 bits and adds the lower limit. GetCompuInternalToPhysScale rebuilds the same id
 * to find a text-content scale, and CompuInternalToPhysScales returns the scales of all three
 * stores.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class CompuMethod : Identifiable, ICompuMethod
  {
    private readonly SortedDictionary<long, CompuScale> allCompuInternalToPhysScales = new SortedDictionary<long, CompuScale>();
    private readonly SortedDictionary<long, CompuScaleConstantContents> allCompuInternalToPhysConstantContentsScales = new SortedDictionary<long, CompuScaleConstantContents>();
    private readonly List<CompuScaleRationalFormula> allCompuInternalToPhysRationalFormulaScales = new List<CompuScaleRationalFormula>();

    private readonly Extractable extractable;
    private readonly IUnit unit;
    private bool? toBeRemovedMarker = null;

    public CompuMethod(
      string package, 
      string shortName, 
      string desc, 
      IUnit unit
      ) : base(package, shortName, desc)
    {
      // The unit is passed as a dependent, so registering an ECU on this method also registers it
      // on the unit whenever the unit is not null.
      extractable = new Extractable(unit);

      this.unit = unit;
    }

    public void RegisterEcu(IEcuInstance ecuInstance)
    {
      extractable.RegisterEcu(ecuInstance);
    }

    public List<IEcuInstance> RegisteredEcus
    {
      get { return extractable.RegisteredEcus; }
    }

    public IUnit Unit
    {
      get { return unit; }
    }

    public bool? ToBeRemovedMarker
    {
      get { return toBeRemovedMarker; }
      set { toBeRemovedMarker = value; }
    }

    //
    // CompuInternalToPhysScale: for "RATIONAL", "TAB_NOINTP", "TAB_INTP", "COM_AXIS"
    //
    public ICompuScale CreateCompuInternalToPhysScale(
      string shortLabel,
      string symbol,
      string desc,
      long? mask,
      long? lowerLimit,
      long? upperLimit
      )
    {
      // create a unique long to identigy this scale
      long globalId = mask != null ? ((long)mask) << 32 : 0;
      // For example, mask 3 and lower limit 10 give 3 << 32 plus 10, which is 12884901898; with no
      // mask the id is just the lower limit.
      if (lowerLimit != null)
      {
        globalId += (long)lowerLimit;
      }
      else
      {
        // compute new dummy globalId
        // - mask is always null in this case, due to the logic of the following generic scale object
        // - keep highest lowerLimit and add 1
        foreach (KeyValuePair<long, CompuScale> kvp in allCompuInternalToPhysScales)
        {
          // The dictionary iterates in ascending key order, so the last key wins and the id
          // becomes the largest key plus one. With keys 5 and 9 it is 10, and with a null mask and
          // an empty store it stays 0.
          globalId = kvp.Key + 1;
        }
      }

      // check duplicates
      CompuScale compuScale;
      // A second scale with the same mask and lower limit yields the same id and is refused here,
      // so callers must handle a null return.
      if (allCompuInternalToPhysScales.TryGetValue(globalId, out compuScale))
      {
        return null; // already exists
      }

      // create and add
      compuScale = new CompuScale(shortLabel, symbol, desc, mask, lowerLimit, upperLimit);
      allCompuInternalToPhysScales.Add(globalId, compuScale);

      return compuScale;
    }

    //
    // CompuInternalToPhysScaleConstantContents: for "TAB_VERB"
    //
    public ICompuScaleConstantContents CreateCompuInternalToPhysScale(
      string shortLabel,
      string symbol,
      string desc,
      long? mask,
      long? lowerLimit,
      long? upperLimit,
      string textContent
      )
    {
      // create a unique long to identigy this scale
      long globalId = mask != null ? ((long)mask) << 32 : 0;
      // This uses the same id scheme as the plain-scale overload, but ids are checked only against
      // text-content scales, so a plain scale and a text scale may share an id.
      if (lowerLimit != null)
      {
        globalId += (long)lowerLimit;
      }
      else
      {
        // compute new dummy globalId
        // - mask is always null in this case, due to the logic of the following generic scale object
        // - keep highest lowerLimit and add 1
        foreach (KeyValuePair<long, CompuScaleConstantContents> kvp in allCompuInternalToPhysConstantContentsScales)
        {
          globalId = kvp.Key + 1;
        }
      }

      // check duplicates
      CompuScaleConstantContents compuScaleConstantContents;
      if (allCompuInternalToPhysConstantContentsScales.TryGetValue(globalId, out compuScaleConstantContents))
      {
        return null; // already exists
      }

      // create and add
      compuScaleConstantContents = new CompuScaleConstantContents(
        shortLabel,
        symbol,
        desc,
        mask,
        lowerLimit,
        upperLimit,
        textContent
        );
      allCompuInternalToPhysConstantContentsScales.Add(globalId, compuScaleConstantContents);

      return compuScaleConstantContents;
    }

    //
    // CompuInternalToPhysScaleRationalFormula: for "SCALE_LINEAR"
    //
    public ICompuScaleRationalFormula CreateCompuInternalToPhysScale(
      string shortLabel,
      string symbol,
      string desc,
      long? mask,
      long? lowerLimit,
      long? upperLimit,
      double[] numerator,
      double[] denominator
      )
    {
      // Rational-formula scales get no id and no duplicate check; every call appends a new entry
      // in call order.
      CompuScaleRationalFormula compuScaleRationalFormula = new CompuScaleRationalFormula(
        shortLabel,
        symbol,
        desc,
        mask,
        lowerLimit,
        upperLimit,
        numerator,
        denominator
        );

      allCompuInternalToPhysRationalFormulaScales.Add(compuScaleRationalFormula);

      return compuScaleRationalFormula;
    }

    //
    // globalId
    //
    public ICompuScaleConstantContents GetCompuInternalToPhysScale(
      long? mask,
      long? lowerLimit
      )
    {
      // A null lower limit can't be looked up, because the create methods give such scales a
      // generated id instead of one derived from the limits.
      if (lowerLimit == null) return null;

      // create a unique long to identigy this scale
      long globalId = mask != null ? ((long)mask) << 32 : 0;
      globalId += (long)lowerLimit;

      CompuScaleConstantContents compuInternalToPhysScale;
      // Only the text-content store is searched; an unknown id leaves the out value null, and that
      // null is returned.
      allCompuInternalToPhysConstantContentsScales.TryGetValue(globalId, out compuInternalToPhysScale);
      return compuInternalToPhysScale;
    }

    //
    // CompuInternalToPhysScale
    //
    public List<ICompuScale> CompuInternalToPhysScales
    {
      get 
      { 
        // The result holds plain scales by ascending id, then text-content scales by ascending id,
        // then rational-formula scales in creation order, built as a new list on each read.
        List<ICompuScale> retval = new List<ICompuScale>();

        foreach (KeyValuePair<long, CompuScale> kvp in allCompuInternalToPhysScales)
        {
          retval.Add(kvp.Value);
        }

        foreach (KeyValuePair<long, CompuScaleConstantContents> kvp in allCompuInternalToPhysConstantContentsScales)
        {
          retval.Add(kvp.Value);
        }

        foreach (CompuScaleRationalFormula value in allCompuInternalToPhysRationalFormulaScales)
        {
          retval.Add(value);
        }

        return retval;
      }
    }
  }
}
