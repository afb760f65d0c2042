using Beehive.Properties;
using Honeycomb.Sdk.v1_0;

namespace Beehive.Services
{
    /// <summary>
    /// Service that manages the help bubbles
    /// </summary>
    public static class AdapterHelpBubbleService
	{
		/// <summary>
		/// Gets the Help Title for each main Adapter
		/// </summary>
		/// <param name="i_Adapter">The adapter</param>
		/// <returns>The help title</returns>
		public static string GetHelpTitle(IAdapter i_Adapter)
		{
			// A null adapter falls through to the default case, so callers get null instead of an
			// exception. Identities are matched exactly and case-sensitively.
			switch (i_Adapter?.Identity)
			{
				case "AdapterServiceRecent":
					{
						return Resources.Help_Title_RecentScreen;
					}
				case "AdapterServiceFavorites":
					{
						return Resources.Help_Title_FavoritesScreen;
					}
				case "Playlist":
					{
						return Resources.Help_Title_PlaylistScreen;
					}
				case "AdapterServiceDiscover":
					{
						return Resources.Help_Title_DiscoverScreen;
					}
				case "AdapterSwiftCheck":
					{
						return Resources.Help_Title_SwiftCheckScreen;
					}
				default:
					{
						return null;
					}
			}
		}

		/// <summary>
		/// Gets the Help Topic for each main Adapter
		/// </summary>
		/// <param name="i_Adapter">The adapter</param>
		/// <returns>The help topic</returns>
		public static string GetHelpTopic(IAdapter i_Adapter)
		{
			// Keep these cases in step with GetHelpTitle so an adapter with a title also has a
			// topic. Unknown or null adapters give null.
			switch (i_Adapter?.Identity)
			{
				case "AdapterServiceRecent":
					{
						return "Help_Recent";
					}
				case "AdapterServiceFavorites":
					{
						return "Help_Favorites";
					}
				case "Playlist":
					{
						return "Help_Playlists";
					}
				case "AdapterServiceDiscover":
					{
						return "Help_Discover";
					}
				case "AdapterSwiftCheck":
					{
						return "Help_Swift_Check";
					}
				default:
					{
						return null;
					}
			}
		}
	}
}
