/*
 * Describes one computation method: a category, a unit, physical and internal limit pairs each
 * with an interval type, and three owned lists of physical constraints, internal constraints and
 * compu scales. Scalar settings stay null until set. The lists grow only through their Create
 * methods, each of which constructs an empty item, stores it and returns it for the caller to fill
 * in. Every list property builds a fresh copy on each read, so changing the returned list does not
 * alter what is stored, while edits to the returned items do.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class CompuMethod : NamedElement, ICompuMethod
    {
        /// <summary>
        /// Null until assigned; like every setting here, it is stored exactly as given.
        /// </summary>
        private CompuMethodCategory? category = null;
        /// <summary>
        /// Null until assigned and returned without a check, so readers must handle a missing unit.
        /// </summary>
        private IUnit unit = null;
        /// <summary>
        /// Each limit has its own interval-type field. The two are set independently and stored as
        /// given, so a lower limit above the upper one is kept.
        /// </summary>
        private double? physConstrLowerLimit = null;
        private IntervalType? physConstrLowerLimitIntervalType = null;
        private double? physConstrUpperLimit = null;
        private IntervalType? physConstrUpperLimitIntervalType = null;
        /// <summary>
        /// Same layout as the physical limits, but kept separately from them and from the
        /// constraint lists below.
        /// </summary>
        private double? internalConstrLowerLimit = null;
        private IntervalType? internalConstrLowerLimitIntervalType = null;
        private double? internalConstrUpperLimit = null;
        private IntervalType? internalConstrUpperLimitIntervalType = null;
        /// <summary>
        /// Physical and internal constraints use the same ScaleConstr type but live in separate
        /// lists, so an item from CreatePhysConstr never appears in InternalConstrs.
        /// </summary>
        private readonly List<ScaleConstr> allPhysConstrs = new List<ScaleConstr>();
        private readonly List<ScaleConstr> allInternalConstrs = new List<ScaleConstr>();
        private readonly List<CompuScale> allCompuScales = new List<CompuScale>();

        /// <summary>
        /// Takes no id from callers. Every instance passes the same constant to the base, so ids
        /// cannot tell two methods apart.
        /// </summary>
        public CompuMethod()
            : base("")
        {
        }

        public CompuMethodCategory? Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        public IUnit Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }

        public double? PhysConstrLowerLimit
        {
            get
            {
                return physConstrLowerLimit;
            }
            set
            {
                physConstrLowerLimit = value;
            }
        }

        public IntervalType? PhysConstrLowerLimitIntervalType
        {
            get
            {
                return physConstrLowerLimitIntervalType;
            }
            set
            {
                physConstrLowerLimitIntervalType = value;
            }
        }

        public double? PhysConstrUpperLimit
        {
            get
            {
                return physConstrUpperLimit;
            }
            set
            {
                physConstrUpperLimit = value;
            }
        }

        public IntervalType? PhysConstrUpperLimitIntervalType
        {
            get
            {
                return physConstrUpperLimitIntervalType;
            }
            set
            {
                physConstrUpperLimitIntervalType = value;
            }
        }

        public double? InternalConstrLowerLimit
        {
            get
            {
                return internalConstrLowerLimit;
            }
            set
            {
                internalConstrLowerLimit = value;
            }
        }

        public IntervalType? InternalConstrLowerLimitIntervalType
        {
            get
            {
                return internalConstrLowerLimitIntervalType;
            }
            set
            {
                internalConstrLowerLimitIntervalType = value;
            }
        }

        public double? InternalConstrUpperLimit
        {
            get
            {
                return internalConstrUpperLimit;
            }
            set
            {
                internalConstrUpperLimit = value;
            }
        }

        public IntervalType? InternalConstrUpperLimitIntervalType
        {
            get
            {
                return internalConstrUpperLimitIntervalType;
            }
            set
            {
                internalConstrUpperLimitIntervalType = value;
            }
        }

        /// <summary>
        /// Each call appends a new, empty constraint and returns that stored instance, so limits
        /// set on it later show up through PhysConstrs.
        /// </summary>
        public IScaleConstr CreatePhysConstr()
        {
            ScaleConstr physConstr = new ScaleConstr();
            allPhysConstrs.Add(physConstr);
            return physConstr;
        }

        /// <summary>
        /// Returns a new list on each read, in creation order.
        /// </summary>
        public List<IScaleConstr> PhysConstrs
        {
            get
            {
                List<IScaleConstr> physConstrs = new List<IScaleConstr>();
                foreach (ScaleConstr physConstr in allPhysConstrs)
                {
                    physConstrs.Add(physConstr);
                }
                return physConstrs;
            }
        }

        /// <summary>
        /// Mirrors CreatePhysConstr but stores only into the internal list.
        /// </summary>
        public IScaleConstr CreateInternalConstr()
        {
            ScaleConstr internalConstr = new ScaleConstr();
            allInternalConstrs.Add(internalConstr);
            return internalConstr;
        }

        public List<IScaleConstr> InternalConstrs
        {
            get
            {
                List<IScaleConstr> internalConstrs = new List<IScaleConstr>();
                foreach (ScaleConstr internalConstr in allInternalConstrs)
                {
                    internalConstrs.Add(internalConstr);
                }
                return internalConstrs;
            }
        }

        /// <summary>
        /// Appends a fresh scale and returns it. Scales keep creation order, which is the order
        /// CompuScales yields.
        /// </summary>
        public ICompuScale CreateCompuScale()
        {
            CompuScale scale = new CompuScale();
            allCompuScales.Add(scale);
            return scale;
        }

        /// <summary>
        /// A copy: callers can reorder or clear it without touching the stored scales.
        /// </summary>
        public List<ICompuScale> CompuScales
        {
            get
            {
                List<ICompuScale> compuScales = new List<ICompuScale>();
                foreach (CompuScale compuScale in allCompuScales)
                {
                    compuScales.Add(compuScale);
                }
                return compuScales;
            }
        }
    }
}
