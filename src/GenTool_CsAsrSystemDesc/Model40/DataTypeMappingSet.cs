/*
 * Holds a set of data type maps, each pairing an application data type with an implementation data
 * type. Maps are keyed by makeKey of the application type's short name, so each key gets at most
 * one map. ECU registration is forwarded to an Extractable helper.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    class DataTypeMappingSet : Identifiable, IDataTypeMappingSet
    {
        private readonly Extractable extractable;

        public DataTypeMappingSet(string package, string shortName, string desc)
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

        private readonly SortedDictionary<string, DataTypeMap> allDataTypeMaps
            = new SortedDictionary<string, DataTypeMap>();

        /// <summary>
        /// Returns null when the application type is null or when a map with the same key already
        /// exists, and keeps the first map in that case; the implementation type is stored as
        /// given, null included.
        /// </summary>
        public IDataTypeMap CreateDataTypeMap(IApplicationDataType applicationDataType, IImplementationDataType implementationDataType)
        {
            if (applicationDataType is null)
            {
                return null;
            }
            string key = makeKey(applicationDataType.ShortName);
            if (allDataTypeMaps.TryGetValue(key, out DataTypeMap retVal))
            {
                return null;
            }
            retVal = new DataTypeMap(applicationDataType, implementationDataType);
            allDataTypeMaps.Add(key, retVal);
            return retVal;
        }

        /// <summary>
        /// Builds a new list on each call, in sorted key order, so changing it does not touch the
        /// stored maps.
        /// </summary>
        public List<IDataTypeMap> DataTypeMaps
        {
            get
            {
                List<IDataTypeMap> retVal = new List<IDataTypeMap>();
                foreach (KeyValuePair<string, DataTypeMap> kvp in allDataTypeMaps)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }
    }
}
