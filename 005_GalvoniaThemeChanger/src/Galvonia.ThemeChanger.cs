/*
 * Swaps WPF themes at run time by loading a resource dictionary from a URI and changing the merged
 * dictionaries of the application's resources. The static helpers load one dictionary and then
 * either replace all merged dictionaries, append to them, or append and then remove one named
 * dictionary. A trigger action reads its three properties when fired and picks one of those
 * helpers. Load failures and a missing dictionary to remove are reported in a message box, not
 * thrown.
 */
namespace Galvonia.ThemeChanger
{
    using System;
    using System.Text;
    using System.Windows;
    using System.Windows.Interactivity;
    using System.Windows.Markup;

    public static class ThemeChanger
    {
        /// <summary>
        /// Returns null without any message when theme is null. Also returns null, through the as
        /// cast, when the loaded component is not a ResourceDictionary.
        /// </summary>
        public static ResourceDictionary GetThemeResourceDictionary(Uri theme)
        {
            if (theme != null)
            {
                try
                {
                    return Application.LoadComponent(theme) as ResourceDictionary;
                }
                catch (Exception ex)
                {
                    // Lists the Source of each currently merged dictionary, one per tab-indented
                    // line, so the message shows what was loaded when the failure happened.
                    var originalThemes = new StringBuilder();
                    foreach (ResourceDictionary mergedDictionary in Application.Current.Resources.MergedDictionaries)
                    {
                        originalThemes.Append(mergedDictionary.Source + "\n\t");
                    }
                    MessageBox.Show(string.Format("While trying to switch to theme ({0}) we encountered the following error:\r\n\t{1}\n\nLoaded styles:\n\t{2}", theme, ex.Message, originalThemes), "Lorretro.ThemeSwitcher");
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the new dictionary before removing the old one. New entries go to the end of the
        /// list, so any earlier index from IndexOf still points at the same entry. If the old theme
        /// is not found, the new theme stays added and only a message is shown.
        /// </summary>
        public static void ApplyTheme(Uri i_NewTheme, Uri i_OldTheme)
        {
            var theme = GetThemeResourceDictionary(i_NewTheme);
            if (theme != null)
            {                
                Application.Current.Resources.MergedDictionaries.Add(theme);
                var removeIndex = IndexOf(i_OldTheme.ToString());
                if (removeIndex != null)
                {
                    Application.Current.Resources.MergedDictionaries.RemoveAt(removeIndex.Value);
                }
                else
                {
                    var originalThemes = new StringBuilder();
                    foreach (ResourceDictionary mergedDictionary in Application.Current.Resources.MergedDictionaries)
                    {
                        originalThemes.Append(mergedDictionary.Source + "\n\t");
                    }
                    MessageBox.Show(string.Format("The following theme ({0}) to be removed was not found in the applications list of loaded themes: \n\t{1}", i_OldTheme, originalThemes), "Lorretro.ThemeSwitcher");
                }
            }
        }

        /// <summary>
        /// Appends without removing anything, so keys in the new dictionary take precedence over
        /// the same keys in dictionaries merged earlier.
        /// </summary>
        public static void AddTheme(Uri i_NewTheme)
        {
            var theme = GetThemeResourceDictionary(i_NewTheme);
            if (theme != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(theme);
            }
        }

        /// <summary>
        /// Returns the lowest matching index, or null when nothing matches. Leading slashes are
        /// trimmed on both sides, so "/Themes/Dark.xaml" matches "Themes/Dark.xaml". The comparison
        /// is exact and case-sensitive.
        /// </summary>
        private static int? IndexOf(string i_OldTheme)
        {
            // The first pass matches on the local path of each dictionary's BaseUri.
            for (int x = 0; x < Application.Current.Resources.MergedDictionaries.Count; x++)
            {
                IUriContext dictionary = Application.Current.Resources.MergedDictionaries[x];
                if (dictionary.BaseUri != null && dictionary.BaseUri.LocalPath != null && dictionary.BaseUri.LocalPath.TrimStart("/".ToCharArray()) == i_OldTheme.TrimStart("/".ToCharArray()))
                {
                    return x;
                }
            }

            // The second pass runs only if the first pass found nothing, and matches on the
            // dictionary's Source as written.
            for (int x = 0; x < Application.Current.Resources.MergedDictionaries.Count; x++)
            {
                var dictionary = Application.Current.Resources.MergedDictionaries[x];
                if (dictionary.Source != null && dictionary.Source.ToString().TrimStart("/".ToCharArray()) == i_OldTheme.TrimStart("/".ToCharArray()))
                {
                    return x;
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the list only after the new dictionary has loaded, so a failed load leaves the
        /// current theme in place.
        /// </summary>
        public static void ApplyTheme(Uri theme)
        {
            var newTheme = GetThemeResourceDictionary(theme);
            if (newTheme != null)
            {
                Application.Current.Resources.MergedDictionaries.Clear();
                Application.Current.Resources.MergedDictionaries.Add(newTheme);
            }
        }
    }

    public class GalvoniaThemeChangerBehavior : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Passed to new Uri with RelativeOrAbsolute, so a bare file name becomes a relative URI.
        /// </summary>
        [System.ComponentModel.Category("Theme Paramenters")]
        [System.ComponentModel.Description("Give the full filename without the path as this will be looked up as a relative file within the same project space")]
        public string Theme
        {
            get
            {
                return (string)GetValue(ThemeProperty);
            }
            set
            {
                SetValue(ThemeProperty, value);
            }
        }

        [System.ComponentModel.Description("If specified, only this theme will be unloaded when the target theme is applied")]
        [System.ComponentModel.Category("Theme Paramenters")]
        public string Remove
        {
            get
            {
                return (string)GetValue(RemoveProperty);
            }
            set
            {
                SetValue(RemoveProperty, value);
                // Setting any non-null Remove switches the mode to adding, since removing one
                // theme implies the others are kept.
                if (value != null)
                {
                    LoadBehavior = RemoveStyles.AddToExistingResources;
                }
            }
        }

        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register("Theme", typeof(string), typeof(GalvoniaThemeChangerBehavior), new UIPropertyMetadata(null));
        public static readonly DependencyProperty RemoveProperty = DependencyProperty.Register("Remove", typeof(string), typeof(GalvoniaThemeChangerBehavior), new UIPropertyMetadata(null));
        /// <summary>
        /// Defaults to UnloadAllResources, which clears every merged dictionary when no Remove is
        /// given.
        /// </summary>
        public static readonly DependencyProperty LoadBehaviorProperty = DependencyProperty.Register("LoadBehavior", typeof(RemoveStyles), typeof(GalvoniaThemeChangerBehavior), new UIPropertyMetadata(RemoveStyles.UnloadAllResources));
        

        [System.ComponentModel.Description("Specifies how loads of new themes are handled")]
        [System.ComponentModel.Category("Theme Paramenters")]
        public RemoveStyles LoadBehavior
        {
            get
            {
                return (RemoveStyles)GetValue(LoadBehaviorProperty);
            }
            set
            {
                SetValue(LoadBehaviorProperty, value);
            }
        }

        public enum RemoveStyles
        {
            UnloadAllResources,
            AddToExistingResources
        }

        /// <summary>
        /// At most one branch runs. The first two need Remove to be null and differ only in
        /// LoadBehavior. The third needs Remove to be set and ignores LoadBehavior. Nothing happens
        /// when Theme is null.
        /// </summary>
        protected override void Invoke(object i_Parameter)
        {
            if (Theme != null && Remove == null && LoadBehavior == RemoveStyles.UnloadAllResources)
            {                
                ThemeChanger.ApplyTheme(new Uri(Theme, UriKind.RelativeOrAbsolute));
            }

            if (Theme != null && Remove == null && LoadBehavior == RemoveStyles.AddToExistingResources)
            {                
                ThemeChanger.AddTheme(new Uri(Theme, UriKind.RelativeOrAbsolute));
            }

            // Example: with Theme "Dark.xaml" and Remove "Light.xaml", Dark.xaml is appended and
            // the first entry matching Light.xaml is removed.
            if (Theme != null && Remove != null)
            {
                ThemeChanger.ApplyTheme(new Uri(Theme, UriKind.RelativeOrAbsolute), new Uri(Remove, UriKind.RelativeOrAbsolute));
            }
        }        
    }
}
