using System;
using System.Collections.Concurrent;

namespace Galvonia.Infrastructure
{
   public class ConcurrentLookup<TKey, TValue> : ConcurrentDictionary<TKey, ConcurrentList<TValue>>
   {
      /// <summary>
      ///    Synchronizes the collection with respect to a key,
      ///    it will create them if they don't already exist.
      /// </summary>
      private void SetupKey(TKey i_key)
      {
         // TryAdd and TryUpdate quietly fail if another thread got there first; either way the key
         // ends up with a list.
         if (!ContainsKey(i_key))
            TryAdd(i_key, new ConcurrentList<TValue>());
         else if (this[i_key] == null)
            TryUpdate(i_key, new ConcurrentList<TValue>(), null);
      }

      /// <summary>
      /// Add a value to the lookup
      /// </summary>
      public bool AddValue(TKey i_key, TValue i_newItem, bool i_isValid, string i_invalidMessage)
      {
         SetupKey(i_key);

         if (!this[i_key].Contains(i_newItem))
            return this[i_key].Add(i_newItem);
         // An existing item throws only when i_isValid is false; otherwise a duplicate counts as
         // success.
         if (!i_isValid)
            throw new ArgumentException(i_invalidMessage);
         
         return true;
      }

      /// <summary>
      /// Remove a value from the lookup
      /// </summary>
      public bool RemoveValue(TKey i_key, TValue i_item)
      {
         if (!ContainsKey(i_key))
            return true;

         // A missing key or item counts as removed, so this returns true.
         return !this[i_key].Contains(i_item) || this[i_key].Remove(i_item);
      }
   }
}
