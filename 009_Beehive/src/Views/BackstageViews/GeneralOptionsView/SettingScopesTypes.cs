/*
 * Scopes a setting can belong to; default values are System 0, User 1 and Custom 2.
 */
namespace Beehive.Views.BackstageViews.GeneralOptionsView {
	public enum SettingScopesTypes {
		System,
		User,
		Custom
	}
}
