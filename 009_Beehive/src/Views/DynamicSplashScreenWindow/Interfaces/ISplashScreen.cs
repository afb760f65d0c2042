namespace Beehive.Views.DynamicSplashScreenWindow.Interfaces {
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface ISplashScreen {
		void UpdatePercentage(double i_Value);
		/// <summary>
		/// Calls that omit the argument pass true.
		/// </summary>
		void LoadComplete(bool i_Delayed = true);
		void UpdateCopyright(string i_Copyright);
		DynamicSplashScreenWindow SplashWindow { get; set; }
	}
}
