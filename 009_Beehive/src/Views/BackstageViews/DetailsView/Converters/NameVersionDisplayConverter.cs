/*
 * Formats a node for display as its name followed by its branch name in parentheses; conversion is
 * one-way, and ConvertBack throws.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Converters
{
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
    using System;
    using System.Windows.Data;

    public class NameVersionDisplayConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                INode node = value as INode;
                IBranchable branchable = value as IBranchable;
                // A node named "Door" on branch "Main" gives "Door (Main)"; a value that is not an
                // INode shows only " (Main)".
                return string.Format("{0}{1}", node?.Name, branchable == null ? string.Empty : " (" + branchable?.Branch.Name + ")");
            }

            return string.Empty;
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
