/*
 * Builds a compu method on a coding and routes the child elements of its description to
 * specialised populators that write into it. The constructor creates the compu method from the
 * coding, and GetDataPopulator maps each element name to a populator. Container elements
 * (PHYS-CONSTRS, INTERNAL-CONSTRS, COMPU-INTERNAL-TO-PHYS, COMPU-SCALES) return this same
 * populator, so their children are dispatched here as well. The physConstr flag is set when a
 * constraint container is entered and decides whether later LOWER-LIMIT, UPPER-LIMIT and
 * SCALE-CONSTR elements target the physical or the internal constraint properties.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    class CompuMethodPopulator : ObjectPopulator
    {
        private const string CATEGORY = "CATEGORY";
        private const string UNIT_REF = "UNIT-REF";
        private const string PHYS_CONSTRS = "PHYS-CONSTRS";
        private const string INTERNAL_CONSTRS = "INTERNAL-CONSTRS";
        private const string LOWER_LIMIT = "LOWER-LIMIT";
        private const string UPPER_LIMIT = "UPPER-LIMIT";
        private const string SCALE_CONSTR = "SCALE-CONSTR";
        private const string COMPU_INTERNAL_TO_PHYS = "COMPU-INTERNAL-TO-PHYS";
        private const string COMPU_SCALES = "COMPU-SCALES";
        private const string COMPU_SCALE = "COMPU-SCALE";

        /// <summary>
        /// Reflected property handles shared by all instances and filled by the first constructor
        /// call. They come in pairs of a limit value and its interval type, so each limit populator
        /// writes both for the same bound.
        /// </summary>
        private static PropertyInfo PROP_PHYS_CONSTR_LOWER_LIMIT;
        private static PropertyInfo PROP_PHYS_CONSTR_LOWER_LIMIT_INTERVAL_TYPE;
        private static PropertyInfo PROP_PHYS_CONSTR_UPPER_LIMIT;
        private static PropertyInfo PROP_PHYS_CONSTR_UPPER_LIMIT_INTERVAL_TYPE;
        private static PropertyInfo PROP_INTERNAL_CONSTR_LOWER_LIMIT;
        private static PropertyInfo PROP_INTERNAL_CONSTR_LOWER_LIMIT_INTERVAL_TYPE;
        private static PropertyInfo PROP_INTERNAL_CONSTR_UPPER_LIMIT;
        private static PropertyInfo PROP_INTERNAL_CONSTR_UPPER_LIMIT_INTERVAL_TYPE;
        
        private readonly ICompuMethod currentCompuMethod;
        private readonly SystemManager systemManager;
        /// <summary>
        /// Tracks which constraint block is being read: true after PHYS-CONSTRS, false after
        /// INTERNAL-CONSTRS. It starts false, so limits seen before either container are written to
        /// the internal constraint properties.
        /// </summary>
        private Boolean physConstr;

        public CompuMethodPopulator(ICoding currentCoding, SystemManager systemManager)
        {
            currentCompuMethod = currentCoding.CreateCompuMethod();
            this.systemManager = systemManager;
            // Only the first instance does the reflection lookups and later ones reuse the static
            // handles. The check tests one field because all eight are assigned together below.
            if (PROP_PHYS_CONSTR_LOWER_LIMIT != null) return;
            // GetType() gives the runtime class of the created compu method, so the properties are
            // found on that class and not on the ICompuMethod interface.
            PROP_PHYS_CONSTR_LOWER_LIMIT = currentCompuMethod.GetType().GetProperty("PhysConstrLowerLimit");
            PROP_PHYS_CONSTR_LOWER_LIMIT_INTERVAL_TYPE = currentCompuMethod.GetType().GetProperty("PhysConstrLowerLimitIntervalType");
            PROP_PHYS_CONSTR_UPPER_LIMIT = currentCompuMethod.GetType().GetProperty("PhysConstrUpperLimit");
            PROP_PHYS_CONSTR_UPPER_LIMIT_INTERVAL_TYPE = currentCompuMethod.GetType().GetProperty("PhysConstrUpperLimitIntervalType");
            PROP_INTERNAL_CONSTR_LOWER_LIMIT = currentCompuMethod.GetType().GetProperty("InternalConstrLowerLimit");
            PROP_INTERNAL_CONSTR_LOWER_LIMIT_INTERVAL_TYPE = currentCompuMethod.GetType().GetProperty("InternalConstrLowerLimitIntervalType");
            PROP_INTERNAL_CONSTR_UPPER_LIMIT = currentCompuMethod.GetType().GetProperty("InternalConstrUpperLimit");
            PROP_INTERNAL_CONSTR_UPPER_LIMIT_INTERVAL_TYPE = currentCompuMethod.GetType().GetProperty("InternalConstrUpperLimitIntervalType");
        }

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentCompuMethod;
            }
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // If the coding yielded no compu method, no child element gets a populator.
            if (currentCompuMethod == null) return null;
            if (element == CATEGORY) return new CompuMethodCategoryPopulator(currentCompuMethod);
            if (element == UNIT_REF) return new UnitRefPopulator(currentCompuMethod, systemManager);
            // Returning this makes the nested limit and scale-constraint elements come back
            // through this method with the flag now selecting the physical properties.
            if (element == PHYS_CONSTRS) { physConstr = true; return this; }
            if (element == INTERNAL_CONSTRS) { physConstr = false; return this; }
            if (element == LOWER_LIMIT)
            {
                // Example: PHYS-CONSTRS followed by LOWER-LIMIT writes PhysConstrLowerLimit and
                // PhysConstrLowerLimitIntervalType; after INTERNAL-CONSTRS the same element writes
                // InternalConstrLowerLimit and its interval type.
                return physConstr ?
                    new IntervalTypePopulator(currentCompuMethod, PROP_PHYS_CONSTR_LOWER_LIMIT, PROP_PHYS_CONSTR_LOWER_LIMIT_INTERVAL_TYPE) :
                    new IntervalTypePopulator(currentCompuMethod, PROP_INTERNAL_CONSTR_LOWER_LIMIT, PROP_INTERNAL_CONSTR_LOWER_LIMIT_INTERVAL_TYPE);
            }
            if (element == UPPER_LIMIT)
            {
                return physConstr ?
                    new IntervalTypePopulator(currentCompuMethod, PROP_PHYS_CONSTR_UPPER_LIMIT, PROP_PHYS_CONSTR_UPPER_LIMIT_INTERVAL_TYPE) :
                    new IntervalTypePopulator(currentCompuMethod, PROP_INTERNAL_CONSTR_UPPER_LIMIT, PROP_INTERNAL_CONSTR_UPPER_LIMIT_INTERVAL_TYPE);
            }
            // The flag is passed along here instead of being resolved to property handles, so the
            // scale constraint populator picks the side itself.
            if (element == SCALE_CONSTR) return new ScaleConstrPopulator(currentCompuMethod, physConstr);
            if (element == COMPU_INTERNAL_TO_PHYS) return this;
            if (element == COMPU_SCALES) return this;
            // Each COMPU-SCALE gets a new populator bound to the same compu method.
            if (element == COMPU_SCALE) return new CompuScalePopulator(currentCompuMethod);
            return base.GetDataPopulator(element);
        }
    }
}
