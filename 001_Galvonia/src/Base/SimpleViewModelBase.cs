namespace Galvonia.Base
{
    /// <summary>
    /// A view model on the property bag of <see cref="SimpleModelBase"/>.
    /// </summary>
    public class SimpleViewModelBase : SimpleModelBase
    {
    }
}
