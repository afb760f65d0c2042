/*
 * Pairs a MeasureUnitType value with display text for an options list.
 */
using Galvonia.Base;
using Honeycomb.Sdk.v1_1.ExecutionOptions;

namespace Beehive.Views.BackstageViews.GeneralOptionsView
{
    public class UnityItem : DynamicStatusViewModelBase
    {
        // Properties
        public MeasureUnitType Item { get; set; }

        public string Text
        {
            // Text goes through the base Get/Set under the key "Text", so getter and setter must
            // use the same key.
            get { return Get<string>("Text"); }
            set { Set(value, "Text", false, true); }
        }
    }
}
