/*
 * Log severity levels; their default values run from 0 for Trace to 6 for Off.
 */
namespace Beehive.Views.BackstageViews.GeneralOptionsView.Log {
	public enum LogLevel {
		Trace,
		Debug,
		Info,
		Warn,
		Error,
		Fatal,
		Off
	}
}
