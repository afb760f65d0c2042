using Garrolor.Help.View.Enums;

namespace Garrolor.Help.View.Errors
{
    /// <summary>
    /// An error of the help view, reported through <see cref="IHelpErrorHandler"/>
    /// </summary>
    public interface IHelpError
    {
    }

    /// <summary>
    /// The help file is missing or not given
    /// </summary>
    public interface IHelpFileError : IHelpError
    {
        FileErrorTypes ErrorType { get; }

        string HelpFileName { get; }
    }

    /// <summary>
    /// The help file that shows the help topics is not valid
    /// </summary>
    public interface IHelpPlaceHolderError : IHelpError
    {
        string PlaceHolderFileName { get; }
    }

    /// <summary>
    /// The help topic is not in the help file
    /// </summary>
    public interface IHelpTopicError : IHelpError
    {
        string HelpFileName { get; }

        string Topic { get; }
    }

    /// <summary>
    /// The help file is missing or not given
    /// </summary>
    public class HelpFileError : IHelpFileError
    {
        public FileErrorTypes ErrorType { get; set; }

        public string HelpFileName { get; set; }
    }

    /// <summary>
    /// The help topic is not in the help file
    /// </summary>
    public class HelpTopicError : IHelpTopicError
    {
        public string HelpFileName { get; set; }

        public string Topic { get; set; }
    }
}
