/*
 * Declares an attribute carrying behavior, type and lifetime settings for registration; it is
 * marked obsolete with the error flag set, so any use of it fails compilation.
 */
namespace Galvonia.Infrastructure
{
    // ReSharper disable once MemberCanBePrivate.Global
    [System.Obsolete("Use Galvonia.Boostrap.Unity instead", true)]
    // ReSharper disable once InconsistentNaming
    public class WaiMvvmIoc : System.Attribute
    {
        public WaiMvvmIocBehavior Behavior { get; set; }

        public WaiMvvmIocType Type { get; set; }

        public WaiMvvmIocLifetime Lifetime { get; set; }

        // ReSharper disable once InconsistentNaming
        public WaiMvvmIoc(WaiMvvmIocBehavior i_Behavior = WaiMvvmIocBehavior.AutoRegister, WaiMvvmIocType i_Type = WaiMvvmIocType.Class, WaiMvvmIocLifetime i_Lifetime = WaiMvvmIocLifetime.Singleton)
        {
            // Constructor defaults are AutoRegister, Class and Singleton; each argument is stored
            // unchanged in its property.
            Behavior = i_Behavior;
            Type = i_Type;
            Lifetime = i_Lifetime;
        }
    }
}
