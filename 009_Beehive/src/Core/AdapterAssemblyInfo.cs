using System.Reflection;

namespace Beehive.Core
{
    /// <summary>
    /// What the program's assembly says about it, as the adapters are told it.
    /// </summary>
    public class AdapterAssemblyInfo
    {
        /// <summary>
        /// The program's assembly info.
        /// </summary>
        public static AdapterAssemblyInfo AssemblyInfo { get; } = new AdapterAssemblyInfo();

        /// <summary>
        /// The product name of the program (Inspect).
        /// </summary>
        public string AdapterName => typeof(AdapterAssemblyInfo).Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
    }
}
