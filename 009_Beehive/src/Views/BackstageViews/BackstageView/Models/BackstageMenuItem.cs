/*
 * Radio button used as a backstage menu entry. Its label, icon data, indentation and compact state
 * are registered as dependency properties, so templates and bindings can read and set them.
 */
#region

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Beehive.Views.BackstageViews.BackstageView.Models
{
  public class BackstageMenuItem : RadioButton
  {
    public static readonly DependencyProperty MenuNameProperty = DependencyProperty.Register("MenuName", typeof(string), typeof(BackstageMenuItem), new UIPropertyMetadata(null));
    public static readonly DependencyProperty IconDataProperty = DependencyProperty.Register("IconData", typeof(string), typeof(BackstageMenuItem), new UIPropertyMetadata(null));
    public static readonly DependencyProperty IsIndentedProperty = DependencyProperty.Register("IsIndented", typeof(bool), typeof(BackstageMenuItem), new UIPropertyMetadata(false));

    /// <summary>
    /// Defaults to Text, the same value the constructor then sets again as a local value.
    /// </summary>
    public static readonly DependencyProperty CompactStateProperty = DependencyProperty.Register("CompactState", typeof(CompactEnum), typeof(BackstageMenuItem), new UIPropertyMetadata(CompactEnum.Text));

    public string MenuName { get { return (string)GetValue(MenuNameProperty); } set { SetValue(MenuNameProperty, value); } }
    public string IconData { get { return (string)GetValue(IconDataProperty); } set { SetValue(IconDataProperty, value); } }
    public bool IsIndented { get { return (bool)GetValue(IsIndentedProperty); } set { SetValue(IsIndentedProperty, value); } }
    public CompactEnum CompactState { get { return (CompactEnum)GetValue(CompactStateProperty); } set { SetValue(CompactStateProperty, value); } }

    /// <summary>
    /// These are local values, so IconData starts as an empty string and not the registered null
    /// default.
    /// </summary>
    public BackstageMenuItem()
    {
      CompactState = CompactEnum.Text;
      IsIndented = false;
      IconData = string.Empty;
    }
    /// <summary>
    /// Icon, Text or both; the view model sets IconState to Icon on every Load.
    /// </summary>
    public enum CompactEnum
    { Icon, Text, IconText }
  }
}
