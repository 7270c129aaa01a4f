/*
 * Base for named constant values: an identifiable element with a primitive type fixed at
 * construction and ECU registration delegated to a private Extractable helper. StringLiteral
 * builds on it with a string value.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class ValueSpecification : Identifiable, IValueSpecification
    {
        #region -- Attributes --
        private readonly Extractable extractable;
        private readonly IPrimitiveType type;

        #endregion
        #region -- Constructors --
        public ValueSpecification(string package, string shortName, string desc, IPrimitiveType type)
                                  : base(package, shortName, desc)
        {
            // Each value gets its own helper, so registering an ECU here affects only this value.
            this.extractable = new Extractable();
            this.type = ( type );
        }
        #endregion
        #region -- IExtractable interface methods --
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            // Forwards unchanged; how duplicates or null are treated is decided by the helper.
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }
        #endregion
        #region -- IValueSpecification interface methods --
        public IPrimitiveType Type
        {
            get
            {
                return ( type );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
