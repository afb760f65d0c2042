namespace Beehive.Core
{
    /// <summary>
    /// The mediator messages of the main window and the backstage.
    /// </summary>
    public enum MediatorMessages
    {
        ShowMainView,
        LoggedIn,
        GotoBackstageMenuItem,
        HomePageConfigurationChanged,
        HomePageStatusBarChanged
    }
}
