using System;
using Galvonia.UnityBootstrap;

namespace Garrolor.Help.View.Interfaces
{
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
        /// Close help.
        /// </summary>
        void CloseHelp();

        /// <summary>
        /// Called when content is shown or hidden.
        /// </summary>
        Action<bool> OnVisibilityChanged { get; set; }
    }
}
