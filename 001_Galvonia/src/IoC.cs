using System;
using CommonServiceLocator;

namespace Galvonia
{
    /// <summary>
    /// The inversion-of-control container of the framework; <see cref="Core{TIoC}"/> sets <see cref="Current"/>.
    /// </summary>
    public abstract class IoC
    {
        /// <summary>
        /// The container in use.
        /// </summary>
        public static IoC Current { get; internal set; }

        /// <summary>
        /// Resolves the registered types.
        /// </summary>
        public abstract IServiceLocator Container { get; }

        /// <summary>
        /// Drops the container and all it holds.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Resolves the type, registering it as a single instance first when it is not registered.
        /// </summary>
        public abstract object EnsureGetInstance(Type i_type, string i_name);
    }
}
