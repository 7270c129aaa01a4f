/*
 * Abstract root for the model classes, supplying static helpers that build lookup keys by joining
 * one, two or three names with "/" separators.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    abstract class ArObject : IArObject
    {
        protected ArObject()
        {
        }

        protected static String makeKey(String shortName)
        {
            return shortName;
        }

        protected static String makeKey(String parentName, String shortName)
        {
            return parentName + "/" + shortName;
        }

        /// <summary>
        /// Example: ("A", "B", "C") yields "A/B/C"; the names are joined as given, with no escaping
        /// or trimming.
        /// </summary>
        protected static String makeKey(String parentParentName, String parentName, String shortName)
        {
            return parentParentName + "/" + parentName + "/" + shortName;
        }
    }
}
