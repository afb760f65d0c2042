using Galvonia.Base;

namespace Galvonia
{
    /// <summary>
    /// Sets up the framework on the container <typeparamref name="TIoC"/>.
    /// </summary>
    public abstract class Core<TIoC> where TIoC : IoC, new()
    {
        #region Fields

        /// <summary>
        /// The settings the framework was set up with.
        /// </summary>
        protected readonly CoreSettings _settings;

        #endregion

        #region Constructors

        protected Core() : this(new CoreSettings())
        {
        }

        protected Core(CoreSettings settings)
        {
            _settings = settings;
            Initialize();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Makes a new <typeparamref name="TIoC"/> the current container; derived cores then register their types.
        /// </summary>
        protected virtual void Initialize()
        {
            IoC.Current = new TIoC();
        }

        #endregion
    }
}
