using System.Collections.Generic;

namespace Galvonia.Infrastructure
{
   /// <summary>
   /// List methods are hidden with new, not overridden, and every wrapper below locks the same
   /// _locker.
   /// </summary>
   public class ConcurrentList<T> : List<T>
   {
      /// <summary>
      /// Lock the list when adding new items to allow concurrency.
      /// </summary>
      private readonly object _locker = new object();

      public ConcurrentList()
      {
         
      }

      public ConcurrentList(IEnumerable<T> i_list)
      {
         AddRange(i_list);
      }

      /// <summary>
      /// Add a collection to the list
      /// </summary>
      public new void AddRange(IEnumerable<T> i_list)
      {
         lock (_locker)
            base.AddRange(i_list);
      }

      /// <summary>
      /// Add a single item to the list (if it doesn't already exist)
      /// </summary>
      public new bool Add(T i_item)
      {
         lock (_locker)
         {
            // Contains takes _locker again; C# locks are re-entrant, so this nested call cannot
            // deadlock.
            if (!Contains(i_item))
            {
               base.Add(i_item);
               return true;
            }
         }
         // A duplicate is rejected with false, so Add keeps items unique. AddRange does not check,
         // and can insert duplicates.
         return false;
      }

      /// <summary>
      /// Whether the list holds the item
      /// </summary>
      public new bool Contains(T i_item)
      {
         lock (_locker)
            return base.Contains(i_item);
      }

      /// <summary>
      /// Remove a particular item from the list
      /// </summary>
      public new bool Remove(T i_item)
      {
         lock (_locker)
         {
            if(!Contains(i_item))
               return false;
            else
            {
               // Only the first matching item is removed, so duplicates from AddRange may remain.
               base.Remove(i_item);
               return true;
            }
         }
      }
   }
}
