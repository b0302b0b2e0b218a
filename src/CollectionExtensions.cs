/*
 * Appends items to any Collection<T> in order, one Add per item, and returns the same collection
 * so calls can be chained.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EPDViewerLib
{
    public static class CollectionExtensions
    {
        public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
            return collection;
        }
    }
}
