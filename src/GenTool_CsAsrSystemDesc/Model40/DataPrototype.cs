
/*
 * Abstract base for data elements. On top of the package, short name and description kept by
 * Identifiable, it adds a parent object, an optional calibration-access setting, a data constraint
 * and an optional implementation policy. All four are set once by the derived constructor and then
 * exposed read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    abstract class DataPrototype : Identifiable, IDataPrototype
    {
        private readonly Identifiable parent;
        /// <summary>
        /// Nullable, so an unspecified setting stays distinct from every enum value; the same holds
        /// for swImplPolicy.
        /// </summary>
        private readonly SwCalibrationAccess? swCalibrationAccess = null;
        private readonly IDataConstr dataConstr;
        private readonly SwImplPolicy? swImplPolicy = null;

        protected DataPrototype(Identifiable parent, string package, string shortName, string desc, SwCalibrationAccess? swCalibrationAccess, IDataConstr dataConstr, SwImplPolicy? swImplPolicy)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.swCalibrationAccess = swCalibrationAccess;
            this.dataConstr = dataConstr;
            this.swImplPolicy = swImplPolicy;
        }

        /// <summary>
        /// The parent is stored as the concrete Identifiable but is exposed only through the
        /// IIdentifiable interface.
        /// </summary>
        public IIdentifiable Parent
        {
            get { return this.parent; }
        }

        public SwCalibrationAccess? SwCalibrationAccess
        {
            get { return this.swCalibrationAccess; }
        }

        public IDataConstr DataConstr
        {
            get { return this.dataConstr; }
        }

        public SwImplPolicy? SwImplPolicy
        {
            get { return this.swImplPolicy; }
        }
    }
}
