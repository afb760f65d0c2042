namespace Galvonia.Infrastructure
{
    /// <summary>
    /// How a type marked with <see cref="WaiMvvmIoc"/> takes part in the registration.
    /// </summary>
    public enum WaiMvvmIocBehavior
    {
        AutoRegister
    }

    /// <summary>
    /// What a type marked with <see cref="WaiMvvmIoc"/> is registered as.
    /// </summary>
    public enum WaiMvvmIocType
    {
        Class
    }

    /// <summary>
    /// Lifetime of a type marked with <see cref="WaiMvvmIoc"/>.
    /// </summary>
    public enum WaiMvvmIocLifetime
    {
        Singleton
    }
}
