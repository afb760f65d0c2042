/*
 * Downloads a file shown in the details view and marks it as downloaded. Wire keeps the view model
 * and returns a RelayCommand bound to ExecuteCommand and CanExecuteCommand. ExecuteCommand marks
 * the selected navigation item busy, downloads remote files on the thread pool, flags the file as
 * downloaded and refreshes the version buttons. Errors are logged and shown in a message box.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Properties;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.BackstageViews.DetailsView.Commands.Base;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Shared.Interfaces;

using NLog;

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
	public class DownloadCommand : IRelayCanExecuteParamCommand<object>, IDownloadCommand, IExecutionProgressSource
	{
		#region Fields

		private readonly IHoneycombContainer _container;
		private readonly INavigationService _navigationService;
		private readonly MessageBoxService _messageBoxService;
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		#endregion

		#region Properties

		public DetailsViewModel ViewModel { get; set; }
		public Progress<IProgressProvider> CurrentProgressHandler { get; private set; }
		public CancellationTokenSource CurrentCancellationTokenSource { get; private set; }

		#endregion

		#region Constructor

		public DownloadCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService,
			MessageBoxService i_MessageBoxService)
		{
			_container = i_Container;
			_navigationService = i_NavigationService;
			_messageBoxService = i_MessageBoxService;
			CurrentProgressHandler = new Progress<IProgressProvider>();
			CurrentCancellationTokenSource = new CancellationTokenSource();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Because this is async void, exceptions are caught inside the method so none escape to
		/// the caller.
		/// </summary>
		public async void ExecuteCommand(object i_Obj)
		{
			var file = i_Obj as File;

			if (file == null)
			{
				return;
			}

			CurrentCancellationTokenSource = new CancellationTokenSource();

			var workingItem = _navigationService?.SelectedItem;

			// Without a selected item that has a parent service, nothing runs and the busy flag is
			// never set.
			if (workingItem?.GetParentService() == null)
			{
				return;
			}

			workingItem.IsBusy = true;

			try
			{
				// A file that is not remote skips the download and is marked as downloaded
				// straight away.
				if (file.Current is IFileRemote remoteFile)
				{
					remoteFile.Name = file.Current.Name;

					var success = await Task.Run(async () => await remoteFile.Download());

					// On a failed download the method returns before IsFileDownloaded is set, so
					// the command can run again.
					if (!success)
					{
						_messageBoxService.ShowError(Resources.ViewBackstage_ServiceAdapter_UnknownError);
						return;
					}
				}

				file.IsFileDownloaded = true;

				ViewModel.RaiseCanExecuteChangeOnVersionButtons();
			}
			catch (Exception e)
			{
				Logger.Error(e);
				_messageBoxService.ShowError(e.GetInnermostException().Message);
			}
			finally
			{
				// This finally block also runs on the early return after a failed download, so the
				// item never stays busy.
				workingItem.IsBusy = false;
			}
		}

		public bool CanExecuteCommand(object i_Obj)
		{
			if (!(i_Obj is File file))
			{
				return false;
			}

			// If the parent service has no security, the command is enabled whenever an item is
			// selected, even for a file that is already downloaded.
			var canExecute = _navigationService?.SelectedItem != null;

			if (_navigationService?.SelectedItem?.GetParentService() is IServiceSecurity serviceSecurity)
			{
				// For example, a file that is already downloaded gives false here even when the
				// Update permission is granted.
				canExecute = !file.IsFileDownloaded && serviceSecurity.IsAllowableActivity(_container.SecurityTokens,
					           PermissionFactory<Update, IFileMeasurementRoutine>.Get());
			}

			return canExecute;
		}

		public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
		{
			ViewModel = i_Vm as DetailsViewModel;
			return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
		}

		#endregion
	}
}
