using System.Globalization;

namespace Galvonia.Services.Models
{
    /// <summary>
    /// A language the application can be shown in.
    /// </summary>
    public class Language
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Language"/> class.
        /// </summary>
        /// <param name="i_Code">Culture name, such as "en" or "zh-Hans".</param>
        public Language(string i_Code)
        {
            Code = i_Code;
            CultureInfo = CultureInfo.GetCultureInfo(i_Code);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Culture name, such as "en" or "zh-Hans".
        /// </summary>
        public string Code { get; }

        /// <summary>
        /// The culture of the language.
        /// </summary>
        public CultureInfo CultureInfo { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The language's own name for itself, as lists show it.
        /// </summary>
        public override string ToString()
        {
            return CultureInfo.NativeName;
        }

        #endregion
    }
}
