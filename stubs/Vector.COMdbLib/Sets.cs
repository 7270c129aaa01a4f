// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// The sets: 0-based, in the order of the file, holding the shared objects of the database.

using System.Collections;
using System.Collections.Generic;

namespace Vector.COMdbLib
{
    class ObjectSet<T> : ICOMdbLibObjectSet<T>
    {
        protected readonly List<T> items = new List<T>();

        public uint Count { get { return (uint)items.Count; } }

        public T this[uint index] { get { return items[(int)index]; } }

        internal void Add(T item)
        {
            items.Add(item);
        }

        internal void Clear()
        {
            items.Clear();
        }

        // adds the item unless the set holds it already
        internal void AddOnce(T item)
        {
            if (!items.Contains(item))
            {
                items.Add(item);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    class NetworkInfoSet : ObjectSet<INetworkInfo>, INetworkInfoSet
    {
        public void AddNetworkInfo(INetworkInfo networkInfo)
        {
            Add(networkInfo);
        }
    }

    class AttributeDefinitionSet : ObjectSet<IAttributeDefinition>, IAttributeDefinitionSet
    {
        internal AttributeDefinition Find(string name)
        {
            foreach (IAttributeDefinition definition in items)
            {
                if (definition.Name == name)
                {
                    return (AttributeDefinition)definition;
                }
            }
            return null;
        }
    }

    class CANNodeSet : ObjectSet<ICANNode>, ICANNodeSet
    {
        public ICANNode GetCANNodeByName(string name)
        {
            foreach (ICANNode node in items)
            {
                if (node.Name == name)
                {
                    return node;
                }
            }
            return null;
        }
    }

    class CANFrameSet : ObjectSet<ICANFrame>, ICANFrameSet
    {
        public ICANFrame GetCANFrameByID(uint id)
        {
            foreach (ICANFrame frame in items)
            {
                if (frame.ID == id)
                {
                    return frame;
                }
            }
            return null;
        }
    }

    class FrameOrPDUSet : ObjectSet<IFrameOrPDU>, IFrameOrPDUSet
    {
        public IFrameOrPDU GetFrameOrPDUByID(uint id)
        {
            foreach (IFrameOrPDU frame in items)
            {
                if (frame.ID == id)
                {
                    return frame;
                }
            }
            return null;
        }
    }
}
