/*
 * Holds a named set of ApSomeipTransformationProps, each created here with this set as parent and
 * the set's Package, plus ECU registrations kept by a private Extractable. Entries are unique per
 * short name and read back in sorted order as a new list holding the same entries.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class TransformationPropsSet : Identifiable, ITransformationPropsSet
    {
        private readonly Extractable extractable;
        private readonly SortedDictionary<string, ApSomeipTransformationProps> allTransformationPropss = new SortedDictionary<string, ApSomeipTransformationProps>();
        public TransformationPropsSet(string package, string shortName, string desc)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
        }
        /// <summary>
        /// Registers on the set only; the contained transformation props are not registered, unlike
        /// SystemSignalGroup, which passes the ECU on to its signals.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }
        public List<IEcuInstance> RegisteredEcus
        {
            get { return this.extractable.RegisteredEcus; }
        }
        public IApSomeipTransformationProps CreateTransformationProps(string shortName, string desc)
        {
            ApSomeipTransformationProps bb = null;
            // TryGetValue serves only as an existence test here; when the name is taken the method
            // returns null and the stored entry is left alone.
            if (allTransformationPropss.TryGetValue(shortName, out bb))
            {
                return null;
            }
            bb = new ApSomeipTransformationProps(this, Package, shortName, desc);
            allTransformationPropss.Add(shortName, bb);
            return bb;
        }
        public IApSomeipTransformationProps GetTransformationProps(string shortName)
        {
            // An unknown short name yields null instead of an exception.
            ApSomeipTransformationProps tp = null;
            allTransformationPropss.TryGetValue(shortName, out tp);
            return tp;
        }
        public List<IApSomeipTransformationProps> TransformationPropss
        {
            get
            {
                List<IApSomeipTransformationProps> all = new List<IApSomeipTransformationProps>();
                foreach(KeyValuePair<string, ApSomeipTransformationProps> kvp in allTransformationPropss)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
    }
}
