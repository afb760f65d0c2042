using Beehive.Views.DynamicSplashScreenWindow.Interfaces;

namespace Beehive.Views.DynamicSplashScreenWindow.Models
{
    public class SplashScreenWindow : ISplashScreen
    {
        public DynamicSplashScreenWindow SplashWindow { get; set; }

        public void UpdatePercentage(double i_Value)
        {
            SplashWindow?.UpdatePercentage(i_Value);
        }

        /// <summary>
        /// Passes the delay flag through unchanged, so it is true by default.
        /// </summary>
        public void LoadComplete(bool i_Delayed = true)
        {
            SplashWindow?.LoadComplete(i_Delayed);
        }

        public void UpdateCopyright(string i_Copyright)
        {
            SplashWindow?.UpdateCopyright(i_Copyright);
        }
    }
}
