namespace Beehive.Interfaces
{
    /// <summary>
    /// Keeps the navigation services of the views and which of them is selected.
    /// </summary>
    public interface INavigationManager
    {
        /// <summary>
        /// The selected navigation service.
        /// </summary>
        INavigationService NavigationService { get; set; }

        /// <summary>
        /// Adds the navigation service and selects it.
        /// </summary>
        void AddNavigationService(INavigationService i_NavigationService);

        /// <summary>
        /// Selects the navigation service, adding it when it is new.
        /// </summary>
        INavigationService SelectNavigationService(INavigationService i_NavigationService);

        /// <summary>
        /// Selects the navigation service of the identity.
        /// </summary>
        INavigationService SelectNavigationService(string i_Identity);

        /// <summary>
        /// Empties the selection of every navigation service.
        /// </summary>
        void ClearAllSelections();
    }
}
