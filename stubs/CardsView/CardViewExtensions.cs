// Stand-in for the CardsView package (not served here): only its collection extensions.
using System;
using System.Collections;

namespace PanCardView.Extensions
{
    /// <summary>
    /// Index and count on untyped collections.
    /// </summary>
    public static class CardViewExtensions
    {
        /// <summary>
        /// The index of the first item equal to value, or -1.
        /// </summary>
        public static int FindIndex(this IEnumerable collection, object value)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }
            int index = 0;
            foreach (object item in collection)
            {
                if (Equals(item, value))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>
        /// The number of items.
        /// </summary>
        public static int Count(this IEnumerable collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }
            if (collection is ICollection sized)
            {
                return sized.Count;
            }
            int count = 0;
            foreach (object item in collection)
            {
                count++;
            }
            return count;
        }
    }
}
