namespace Honeycomb.Sdk.v1_0
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public static class Utility
    {
        /// <summary>
        /// The innermost exception of the chain of inner exceptions.
        /// </summary>
        public static Exception GetInnermostException(this Exception i_Exception)
        {
            var exception = i_Exception;
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception;
        }

        /// <summary>
        /// Awaits the action for each item, one after the other.
        /// </summary>
        public static async Task ForEachAsync<T>(this IEnumerable<T> i_Items, Func<T, Task> i_Action)
        {
            foreach (var item in i_Items)
            {
                await i_Action(item);
            }
        }
    }
}
