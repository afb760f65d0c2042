namespace Beehive.Utilities
{
    /// <summary>
    /// How the rights of a new instance differ from those of the running one.
    /// </summary>
    public enum DifferentCredentialTypes
    {
        /// <summary>Both run with the same rights.</summary>
        No,

        /// <summary>The running instance is an administrator's, the new one is not.</summary>
        AdministratorToNonAdmin,

        /// <summary>The new instance is an administrator's, the running one is not.</summary>
        NonAdminToAdministrator
    }
}
