// Replaces NaughtyAttributes.DropdownList<T>: the named values an inspector dropdown would offer.
using System.Collections;
using System.Collections.Generic;

namespace NaughtyAttributes
{
    /// <summary>
    /// Unlike the real class, this does not implement IDropdownList.
    /// </summary>
    public class DropdownList<T> : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

        public void Add(string displayName, T value)
        {
            values.Add(new KeyValuePair<string, object>(displayName, value));
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
