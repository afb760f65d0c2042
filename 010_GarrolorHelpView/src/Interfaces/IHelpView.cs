using System;

namespace Garrolor.Help.View.Interfaces
{
    using Galvonia.UnityBootstrap;

    /// <summary>
    /// IHelpView. Interface for displaying help content in a view, plugin/control that implements this interface.
    /// </summary>
    [Unity(Type = UnityType.Interface)]
    public interface IHelpView
    {
        /// <summary>
        /// Show default help topic.
        /// </summary>
        void ShowMainPage();

        /// <summary>
        /// Show help topic indicated by i_Object
        /// </summary>
        /// <param name="i_Object"></param>
        void ShowHelp(object i_Object = null);

        /// <summary>
        /// Add help topic with key and topic.
        /// </summary>
        /// <param name="i_TopicKey">Topic key (i.e. URL or other identifier)</param>
        /// <param name="i_Topic">Topic display</param>
        void AddHelpTopic(string i_TopicKey, object i_Topic);

        /// <summary>
        /// Add help topic with key and topic, shown in the given help file of the help provider.
        /// </summary>
        /// <param name="i_HelpProvider">Name of the help provider</param>
        /// <param name="i_HelpFileName">Help file that shows the topic (i.e. Index.htm)</param>
        /// <param name="i_TopicKey">Topic key</param>
        /// <param name="i_Topic">Topic in the help file (i.e. Welcome.htm)</param>
        void AddContextHelpTopic(string i_HelpProvider, string i_HelpFileName, string i_TopicKey, string i_Topic);

        /// <summary>
        /// Make the help provider that the help is shown from.
        /// </summary>
        /// <param name="i_Name">Name of the help provider, reported with its help errors</param>
        /// <param name="i_Info">Help type and help files of the provider</param>
        void MakeHelpProvider(string i_Name, IHelpProviderInfo i_Info);

        /// <summary>
        /// Close help.
        /// </summary>
        /// <param name="i_CloseContent">Close the help content too, not only the help tooltips</param>
        void CloseHelp(bool i_CloseContent);

        /// <summary>
        /// Called when content is shown or hidden.
        /// </summary>
        Action<bool> OnVisibilityChanged { get; set; }
    }
}
