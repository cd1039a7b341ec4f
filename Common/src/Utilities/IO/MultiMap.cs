using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.IO
{
    /// <summary>A map from keys to lists of values, keys in the order they were first added.</summary>
    public class MultiMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> mValues = new Dictionary<TKey, List<TValue>>();
        private readonly List<TKey> mKeys = new List<TKey>();

        /// <summary>The keys.</summary>
        public IList<TKey> Keys
        {
            get { return mKeys.AsReadOnly(); }
        }

        /// <summary>Adds a value under the key.</summary>
        public void Add(TKey key, TValue value)
        {
            List<TValue> values;
            if (!mValues.TryGetValue(key, out values))
            {
                values = new List<TValue>();
                mValues.Add(key, values);
                mKeys.Add(key);
            }
            values.Add(value);
        }

        /// <summary>The values under the key; null when there are none.</summary>
        public IList<TValue> ValueCollection(TKey key)
        {
            List<TValue> values;
            return mValues.TryGetValue(key, out values) ? values : null;
        }
    }
}
