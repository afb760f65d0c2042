using Galvonia.Base;
namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class Detail : SimpleModelBase
    {
        public string Message
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
