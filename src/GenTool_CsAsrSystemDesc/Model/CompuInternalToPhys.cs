using System.Collections.Generic;


namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a CompuInternalToPhys element.
    /// </summary>
    internal class CompuInternalToPhys : CompuMethod, ICompuInternalToPhys
    {
        #region Private Data

        /// <summary>
        /// Constants are keyed by lower limit and kept in ascending order. CompuConsts therefore
        /// lists them by lower limit, and the last entry holds the largest key.
        /// </summary>
        private readonly SortedDictionary<long, CompuConst> allCompuConsts =
            new SortedDictionary<long, CompuConst>();        

        /// <summary>
        /// Formulas are kept in insertion order. Duplicates and overlapping ranges are accepted.
        /// </summary>
        private readonly List<CompuRationalCoeffs> allCompuRationalFormulas = 
            new List<CompuRationalCoeffs>();

        #endregion
        #region Constructors

        /// <summary>
        /// Method constructor.
        /// </summary>
        public CompuInternalToPhys(
            string package, string shortName, string desc,
            IUnit unit)
            : base(package, shortName, desc, unit)
        {
        }
        
        #endregion

        #region ICompuInternalToPhys Interface Members

        /// <summary>
        /// Creates a new CompuConst if a CompuConst with the passed lowerLimit ist not already created.
        /// If lowerLimit is Null, a unique lowerLimit is determined by checking all existing values.
        /// </summary>
        public ICompuConst CreateCompuConst(string desc, long? lowerLimit, long? upperLimit,
                            string textContent)
        {
            // default value, if lowerLimit is not set
            long lLimit = 0; 
            
            // When a lower limit is given, it is the key. Otherwise the key is one past the
            // largest existing key, or 0 for an empty map. Example: existing keys 2 and 5 give 6.
            if (lowerLimit != null) 
            {
              lLimit = (long)lowerLimit;
            }
            else 
            {
              // Enumeration is ascending, so after the loop lLimit is the highest key plus one.
              foreach(KeyValuePair<long, CompuConst> currentEntry in allCompuConsts)
                {
                    lLimit = currentEntry.Key + 1;
                }
            }
            
            // Check if already added
            CompuConst item;
            // A key that is already taken returns null and leaves the existing constant unchanged.
            if (allCompuConsts.TryGetValue(lLimit, out item) == true) 
            {
                return null;
            }

            // not added --> create and add it
            item = new CompuConst(desc, lowerLimit, upperLimit, textContent);
            // The constant keeps lowerLimit exactly as passed. One created with null still reports
            // null, even though it is stored under the generated key, and GetCompuConst finds it
            // only by that generated key.
            allCompuConsts.Add(lLimit, item);
            
            return item;
        }

        /// <summary>
        /// Gets the CompuConst of a passed lowerLimit. 
        /// </summary>
        public ICompuConst GetCompuConst(long? lowerLimit)
        {
            // Null never matches an entry, including entries created without a lower limit.
            if (lowerLimit == null) 
            {
                return null;
            }
            
            long lLimit = (long)lowerLimit;
            
            CompuConst item;
            allCompuConsts.TryGetValue(lLimit, out item);
            
            return item;
        }

        /// <summary>
        /// Gets compuConsts.
        /// </summary>
        public List<ICompuConst> CompuConsts
        {
            get
            {
                List<ICompuConst> allCompuConstsAsList = new List<ICompuConst>();
                foreach (KeyValuePair<long, CompuConst> keyValue in allCompuConsts)
                {
                    allCompuConstsAsList.Add(keyValue.Value);
                }

                return allCompuConstsAsList;
            }
        }
        
        /// <summary>
        /// Create a new CompuRationalCoeffs and adds it to the existing ones for this Method.
        /// There may be more than one CompuRationalCoeffs per Method, so no checking if already created.
        /// </summary>
        public ICompuRationalCoeffs CreateCompuRationalFormula(string desc, long? lowerLimit, long? upperLimit,
                                                               double[] compuNumerator, double[] compuDenominator)
        {
            CompuRationalCoeffs item = new CompuRationalCoeffs(desc, lowerLimit, upperLimit, compuNumerator, compuDenominator);
            
            allCompuRationalFormulas.Add(item);
            
            return item;            
        }
        
        /// <summary>
        /// Gets compuRationalFormulas.
        /// </summary>
        public List<ICompuRationalCoeffs> CompuRationalFormulas
        {
            get
            {
                 // Returns a copy in creation order.
                 List<ICompuRationalCoeffs> allCompuRationalFormulasAsList = new List<ICompuRationalCoeffs>();
                 foreach (CompuRationalCoeffs item in allCompuRationalFormulas)
                 {
                     allCompuRationalFormulasAsList.Add(item);
                 }

                return allCompuRationalFormulasAsList;
            }
        }
        #endregion
    }
}
