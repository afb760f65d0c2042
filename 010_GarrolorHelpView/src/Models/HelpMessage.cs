using System.Windows;

namespace Garrolor.Help.View.Models
{
    /// <summary>
    /// Represents Garrolor Help message model class
    /// </summary>
    public class HelpMessage
    {
        #region Public Properties
        
        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Body
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// HelpAssemblyName
        /// </summary>
        public string HelpAssemblyName { get; set; }

        /// <summary>
        /// Keyword
        /// </summary>
        public string Keyword { get; set; }

        /// <summary>
        /// Topic
        /// </summary>
        public string Topic { get; set; }

        /// <summary>
        /// TargetObject
        /// </summary>
        public FrameworkElement TargetObject { get; set; }
        
        #endregion
    }
}
