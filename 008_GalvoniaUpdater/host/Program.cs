/*
 * Entry point of the updater host. It reads the settings from the XML file whose path is the first
 * command-line argument and sets up the Unity container. It registers the converted settings and a
 * no-op logger, then runs a WPF application with one window that shows the updates view.
 */
using System;
using System.Windows;
using Galvonia;
using Galvonia.Base;
using Galvonia.Infrastructure.Logger;
using Galvonia.Unity;
using Galvonia.Updater.Services;
using Galvonia.Updater.Views.UpdatesView;
using Unity;
using WpfWebUpdaterMVVM.Model;

namespace CorvaleUpdater
{
    /// <summary>
    /// The updater host: shows the updates for the settings that WebUpdater.SpawnUpdaterHost hands it in a file.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs the single-threaded apartment on the thread that runs the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] i_Args)
        {
            // With no argument, i_Args[0] throws IndexOutOfRangeException.
            var settings = XmlService.Deserialize<SerializableSettings>(i_Args[0]);

            UnityCore.Initialize(new CoreSettings { DefaultPath = AppDomain.CurrentDomain.BaseDirectory });
            // IoC.Current is read only after UnityCore.Initialize, and the cast throws
            // InvalidCastException if it is not a UnityIoC.
            var container = ((UnityIoC)IoC.Current).UnityContainer;
            container.RegisterInstance(settings.ToCoreSettings());
            container.RegisterInstance<ILogger>(new DummyLogger());

            // Run shows the window and returns only when the application shuts down.
            new Application().Run(new Window
                                  {
                                      Title = "Updates",
                                      Width = 600,
                                      Height = 400,
                                      Topmost = settings.IsTopMost,
                                      Content = new UpdatesView()
                                  });
        }
    }
}
