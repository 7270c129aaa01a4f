/*
 * Describes a data constraint tied to a unit and to ECU registrations, and collects constraint
 * rules created through it. Each CreateDataConstrRule overload builds a rule, stores it and
 * returns it, so the caller can keep working on the same object that DataConstrRules later
 * reports.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class DataConstr : Identifiable, IDataConstr
    {
        private readonly Extractable extractable;
        private readonly IUnit unit;
        /// <summary>
        /// Kept in creation order with no duplicate check, so two calls with equal limits store two
        /// rules.
        /// </summary>
        private readonly List<DataConstrRule> allDataConstrRules = new List<DataConstrRule>();
        public DataConstr(string package, string shortName, string desc, IUnit unit) : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.unit = unit;
        }
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }
        public List<IEcuInstance> RegisteredEcus
        {
            get { return this.extractable.RegisteredEcus; }
        }
        public IUnit Unit
        {
            get { return this.unit; }
        }
        /// <summary>
        /// The two overloads differ only in limit type, double or long; a null limit is passed on
        /// to the rule unchanged.
        /// </summary>
        public IDataConstrRule CreateDataConstrRule(IntervalType intervalType, Nullable<double> lowerLimit, Nullable<double> upperLimit)
        {
            DataConstrRule rule = new DataConstrRule(intervalType, lowerLimit, upperLimit);
            this.allDataConstrRules.Add(rule);
            return rule;
        }
        public IDataConstrRule CreateDataConstrRule(IntervalType intervalType, Nullable<long> lowerLimit, Nullable<long> upperLimit)
        {
            DataConstrRule rule = new DataConstrRule(intervalType, lowerLimit, upperLimit);
            this.allDataConstrRules.Add(rule);
            return rule;
        }
        public List<IDataConstrRule> DataConstrRules
        {
            get
            {
                // Built fresh on each read, so adding to or clearing the returned list leaves the
                // stored rules untouched.
                List<IDataConstrRule> all = new List<IDataConstrRule>();
                foreach(DataConstrRule rule in this.allDataConstrRules)
                {
                    all.Add(rule);
                }
                return all;
            }
        }
    }
}
