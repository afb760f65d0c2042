/*
 * Holds the main window's busy, waiting and extra-message state, reading and writing each value
 * through the inherited Get and Set under its property name.
 */
using Beehive.Interfaces;
using Beehive.Core;
using Galvonia.Base;
namespace Beehive.Services
{
	/// <summary>
	/// Both interfaces are implemented by this one class, so callers of either see the same state.
	/// </summary>
	public class MainWindowBusyService : ViewModelBase, IMainWindowBusyService, IMainWindowPleaseWaitService
	{
		public bool IsBusy
		{
			get { return Get<bool>("IsBusy"); }
			// This name string must match the getter's, or reads and writes would use different
			// keys.
			set { Set(value, "IsBusy", false, true); }
		}

		public bool IsWaiting
		{
			get { return Get<bool>("IsWaiting"); }
			set { Set(value, "IsWaiting", false, true); }
		}

		public string ExtraInfoMessage
		{
			get { return Get<string>("ExtraInfoMessage"); }
			set { Set(value, "ExtraInfoMessage", false, true); }
		}
	}
}
