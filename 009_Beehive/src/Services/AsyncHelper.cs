/*
 * Sets the busy flag true, yields, awaits the action, then clears the flag in finally, even on
 * failure.
 */
using System;
using System.Threading.Tasks;

namespace Beehive.Services
{
	public static class AsyncHelper
	{
		public static async Task DoAsyncWork(Func<bool, bool> i_BusyFunc, Func<Task> i_Action)
		{
			try
			{
				i_BusyFunc.Invoke(true);

				await Task.Yield();
				await i_Action.Invoke();
			}
			finally
			{
				i_BusyFunc.Invoke(false);
			}
		}
	}
}
