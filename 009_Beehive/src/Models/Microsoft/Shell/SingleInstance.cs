using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using NLog;

namespace Beehive.Models.Microsoft.Shell
{
    /// <summary>
    /// Lets the application run once per user. The first instance holds a named mutex and listens on an IPC
    /// channel; a further instance hands its command line through that channel to the first one.
    /// </summary>
    /// <typeparam name="T">The application, which gets the further instances' command lines.</typeparam>
    public static class SingleInstance<T> where T : ISingleInstanceApp
    {
        #region Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string RemoteServiceName = "SingleInstanceApplicationService";

        private static Mutex _mutex;
        private static IpcServerChannel _channel;
        private static RemoteService _service;

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks whether this is the first instance of the application named i_UniqueName for this user. The
        /// first instance starts listening for further instances; a further one signals the first instance.
        /// </summary>
        /// <returns>true for the first instance.</returns>
        public static bool InitializeAsFirstInstance(string i_UniqueName)
        {
            // The user name keeps instances of different users on one machine apart: "App" for
            // user "u1" gives "Appu1".
            string applicationIdentifier = i_UniqueName + Environment.UserName;
            string channelName = applicationIdentifier + "Channel";

            // Owned only when created here; firstInstance false means another process of this user
            // holds the name.
            var mutex = new Mutex(true, applicationIdentifier, out bool firstInstance);

            if (firstInstance)
            {
                _mutex = mutex;
                // A secure channel open only to the current Windows identity, so other users'
                // processes cannot connect.
                _channel = new IpcServerChannel(new Dictionary<string, string> { ["portName"] = channelName, ["secure"] = "true", ["authorizedGroup"] = WindowsIdentity.GetCurrent().Name }, null);
                ChannelServices.RegisterChannel(_channel, false);
                _service = new RemoteService();
                // The name must match the address built in SignalFirstInstance.
                RemotingServices.Marshal(_service, RemoteServiceName);
                return true;
            }

            // A further instance drops its handle first, so it never keeps the name alive.
            mutex.Close();
            SignalFirstInstance(channelName, Environment.GetCommandLineArgs());
            return false;
        }

        /// <summary>
        /// Stops listening and lets a new first instance start.
        /// </summary>
        public static void Cleanup()
        {
            if (_channel != null)
            {
                RemotingServices.Disconnect(_service);
                ChannelServices.UnregisterChannel(_channel);
                _channel = null;
            }

            if (_mutex != null)
            {
                // ReleaseMutex throws unless called on the thread that created the mutex here.
                _mutex.ReleaseMutex();
                _mutex.Close();
                _mutex = null;
            }
        }

        #endregion

        #region Private Methods

        private static void SignalFirstInstance(string i_ChannelName, IList<string> i_Args)
        {
            try
            {
                // "ipc client" is the default IpcClientChannel name; registering it twice would
                // throw.
                if (ChannelServices.GetChannel("ipc client") == null)
                {
                    ChannelServices.RegisterChannel(new IpcClientChannel(new Dictionary<string, string> { ["secure"] = "true" }, null), false);
                }

                // Connect only builds a proxy; the call below is what reaches the first instance
                // and can fail.
                var service = (RemoteService)RemotingServices.Connect(typeof(RemoteService), $"ipc://{i_ChannelName}/{RemoteServiceName}");
                service.InvokeFirstInstance(i_Args);
            }
            catch (Exception e)
            {
                // The first instance is ending, or runs with other rights: it cannot be told.
                Logger.Warn(e);
            }
        }

        private static void ActivateFirstInstance(IList<string> i_Args)
        {
            Application application = Application.Current;

            // The remoting call arrives off the UI thread, so the application is called through
            // its dispatcher without waiting. Nothing happens when no WPF application runs.
            application?.Dispatcher.BeginInvoke(new Action(() => ((T)(object)application).SignalExternalCommandLineArgs(i_Args)));
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// What the first instance offers on its channel.
        /// </summary>
        private class RemoteService : MarshalByRefObject
        {
            public void InvokeFirstInstance(IList<string> i_Args)
            {
                ActivateFirstInstance(i_Args);
            }

            /// <summary>
            /// Lives as long as the channel.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                // A null lease never expires; otherwise remoting would disconnect the service once
                // its default lease ran out.
                return null;
            }
        }

        #endregion
    }
}
