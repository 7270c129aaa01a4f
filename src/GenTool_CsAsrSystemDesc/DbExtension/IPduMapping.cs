/*
 * Holds the settings of a mapping between a source and a target signal I-PDU: optional processing,
 * DLC routing and send-type values, and four separate sets of system signals. The sets are source,
 * source exclusions, target and target exclusions. Each set is a sorted dictionary keyed by the
 * signal's ShortName, so an Add call ignores a second signal whose short name is already present
 * and keeps the first. The list properties build a fresh list from the dictionary on every read,
 * in key order, so callers cannot change the stored sets through them.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Concrete implementation of IIPduMapping interface.
    /// </summary>
    internal class IPduMapping : IIPduMapping
    {
        /// <summary>
        /// Both I-PDU references start as null and stay so until a caller assigns them. Nothing
        /// here checks that they are set.
        /// </summary>
        private ISignalIPdu sourceIPdu = null;
        private ISignalIPdu targetIPdu = null;
        /// <summary>
        /// Nullable, so "not set" can be told apart from any explicitly assigned value.
        /// </summary>
        private SignalProcessing? processing = null;
        private bool? routeDlc = null;
        private SignalSendType? sendType = null;

        /// <summary>
        /// Keys use the dictionary's default string comparer, which also fixes the order in which
        /// the list properties return signals.
        /// </summary>
        private readonly SortedDictionary<String, ISystemSignal> refSourceSignals = new SortedDictionary<String, ISystemSignal>();
        private readonly SortedDictionary<String, ISystemSignal> refSourceExcludeSignals = new SortedDictionary<String, ISystemSignal>();
        private readonly SortedDictionary<String, ISystemSignal> refTargetSignals = new SortedDictionary<String, ISystemSignal>();
        private readonly SortedDictionary<String, ISystemSignal> refTargetExcludeSignals = new SortedDictionary<String, ISystemSignal>();

        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public IPduMapping()
        {
        }

        #region IIPduMapping Members

        public SignalProcessing? Processing
        {
            get { return processing; }
            set { processing = value; }
        }

        public bool? RouteDlc
        {
            get { return routeDlc; }
            set { routeDlc = value; }
        }

        public SignalSendType? SendType
        {
            get { return sendType; }
            set { sendType = value; }
        }

        public ISignalIPdu SourceIPdu
        {
            get { return this.sourceIPdu; }
            set { this.sourceIPdu = value; }
        }

        public ISignalIPdu TargetIPdu
        {
            get { return this.targetIPdu; }
            set { this.targetIPdu = value; }
        }

        #region Source SIGNAL-REF

        /// <summary>
        /// Reads ShortName first, so a null signal throws NullReferenceException and a null
        /// ShortName makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public void AddSourceSignal(ISystemSignal sourceSignal)
        {
            if (this.refSourceSignals.ContainsKey(sourceSignal.ShortName))
            {
                // Example: adding signal S1, then another object whose ShortName is also "S1",
                // leaves the first object in place and the set size at one.
                return;
            }

            this.refSourceSignals.Add(sourceSignal.ShortName, sourceSignal);
        }

        public List<ISystemSignal> SourceSignals
        {
            get
            {
                // A new list is built on each read, so modifying the returned list does not alter
                // the mapping.
                List<ISystemSignal> result = new List<ISystemSignal>();

                foreach (KeyValuePair<String, ISystemSignal> pair in this.refSourceSignals)
                {
                    result.Add(pair.Value);
                }

                return result;
            }
        }

        #endregion

        #region Source EXCLUDE ALL SIGNALS EXCEPT ... ELEMENT EXCEPTION SIGNAL-REF

        /// <summary>
        /// Same duplicate rule as AddSourceSignal, applied to a separate dictionary, so one signal
        /// can be both a source signal and a source exclusion.
        /// </summary>
        public void AddSourceExcludeSignal(ISystemSignal sourceExcludeSignal)
        {
            if (this.refSourceExcludeSignals.ContainsKey(sourceExcludeSignal.ShortName))
            {
                return;
            }

            this.refSourceExcludeSignals.Add(sourceExcludeSignal.ShortName, sourceExcludeSignal);
        }

        public List<ISystemSignal> SourceExcludeSignals
        {
            get
            {
                List<ISystemSignal> result = new List<ISystemSignal>();

                foreach (KeyValuePair<String, ISystemSignal> pair in this.refSourceExcludeSignals)
                {
                    result.Add(pair.Value);
                }

                return result;
            }
        }

        #endregion

        #region Target SIGNAL-REF

        public void AddTargetSignal(ISystemSignal targetSignal)
        {
            if (this.refTargetSignals.ContainsKey(targetSignal.ShortName))
            {
                return;
            }
            this.refTargetSignals.Add(targetSignal.ShortName, targetSignal);
        }

        public List<ISystemSignal> TargetSignals
        {
            get
            {
                List<ISystemSignal> result = new List<ISystemSignal>();

                foreach (KeyValuePair<String, ISystemSignal> pair in this.refTargetSignals)
                {
                    result.Add(pair.Value);
                }

                return result;
            }
        }

        #endregion

        #region Target EXCLUDE ALL SIGNALS EXCEPT ... ELEMENT EXCEPTION SIGNAL-REF

        public void AddTargetExcludeSignal(ISystemSignal targetExcludeSignal)
        {
            if (this.refTargetExcludeSignals.ContainsKey(targetExcludeSignal.ShortName))
            {
                return;
            }

            this.refTargetExcludeSignals.Add(targetExcludeSignal.ShortName, targetExcludeSignal);
        }

        public List<ISystemSignal> TargetExcludeSignals
        {
            get
            {
                List<ISystemSignal> result = new List<ISystemSignal>();

                foreach (KeyValuePair<String, ISystemSignal> pair in this.refTargetExcludeSignals)
                {
                    result.Add(pair.Value);
                }

                return result;
            }
        }

        #endregion

        #endregion

    }
}
