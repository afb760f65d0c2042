/*
 * Lists adapter packages from a NuGet feed, lets the user filter them and mark them for install,
 * update or uninstall, then applies the changes and restarts the application. Loading builds one
 * aggregate repository, reads every package, and derives the installed, not-yet-installed and
 * update-available collections from that list. Search and bulk commands only change each package's
 * IsHidden or ChangeType flag. InstallPackagesCommand then marks dependencies for install,
 * installs packages into a pending folder, records the kept adapter ids, copies package content,
 * and restarts.
 */
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Types;
using WpfWebUpdaterMVVM.Utility;
using Beehive.Interfaces;
using Beehive.Properties;
using Beehive.Services;
using Beehive.Views.BackstageViews.AdaptersView.Models;
using Beehive.Views.BackstageViews.AdaptersView.Service;
using Beehive.Views.FirstRunWindow.Models;
using NuGet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galvonia.Threading;
using Galvonia.UniversalSettings;
using Settings = Galvonia.UniversalSettings.Settings;

namespace Beehive.Views.BackstageViews.AdaptersView
{
	/// <summary>
	/// Only the constructor that takes the busy service creates the commands and registers the
	/// mediator handler.
	/// </summary>
	public class AdaptersViewModel : DynamicStatusViewModelBase
	{
		#region Fields

		/// <summary>
		/// Main window busy service; it is set only when an automatic update is accepted, just
		/// before installing and restarting.
		/// </summary>
		private readonly IMainWindowBusyService _mainWindowBusyService;
		/// <summary>
		/// Set by LoadInstalledPackages and read by InstallPackagesCommand, which installs from its
		/// first repository, so loading must happen before any install.
		/// </summary>
		private AggregateRepository _packageRepository;

		#endregion

		#region Methods

		/// <summary>
		/// Hands the given URL to the shell, which opens it with its default handler.
		/// </summary>
		private void LearnMore(string i_Url)
		{
			Process.Start(i_Url);
		}


		/// <summary>
		/// Clears the pending change on every package, including ones hidden by the search, while
		/// the other bulk actions touch only visible packages.
		/// </summary>
		private void DoUndoAll()
		{
			foreach (PackageViewModel package in AllPackages)
			{
				package.ChangeType = PackageViewModel.ChangeTypeEnum.None;
			}
		}

		/// <summary>
		/// Packages hidden by the current search keep whatever change they had.
		/// </summary>
		private void DoInstallAll()
		{
			foreach (PackageViewModel package in Packages.Where(i_X => !i_X.IsHidden))
			{
				package.ChangeType = PackageViewModel.ChangeTypeEnum.Install;
			}
		}

		private void DoUninstallAll()
		{
			foreach (PackageViewModel package in InstalledPackages.Where(i_X => !i_X.IsHidden))
			{
				package.ChangeType = PackageViewModel.ChangeTypeEnum.Uninstall;
			}
		}

		private void DoUpdateAll()
		{
			foreach (PackageViewModel package in UpdateAvailablePackages.Where(i_X => !i_X.IsHidden))
			{
				package.ChangeType = PackageViewModel.ChangeTypeEnum.Update;
			}
		}

		/// <summary>
		/// Filtering only flips IsHidden, so the three bound collections keep their members and
		/// only visibility changes. A null or empty term shows everything again, and nothing
		/// happens before AllPackages is loaded.
		/// </summary>
		private void SearchPackages(string i_SearchTerm = null)
		{
			if (AllPackages == null) return;

			if (i_SearchTerm.IsNullOrEmpty())
			{
				foreach (PackageViewModel packageViewModel in AllPackages)
				{
					packageViewModel.IsHidden = false;
				}
			}
			else
			{
				foreach (PackageViewModel packageViewModel in AllPackages)
				{
					packageViewModel.IsHidden = !packageViewModel.Contains(i_SearchTerm);
				}
			}
		}

		/// <summary>
		/// Works like DoUpdateAll, but over a given list; the auto-update check uses it.
		/// </summary>
		private static void UpdatePackages(List<PackageViewModel> i_PackagesToUpdate)
		{
			foreach (PackageViewModel package in i_PackagesToUpdate.Where(i_X => !i_X.IsHidden))
			{
				package.ChangeType = PackageViewModel.ChangeTypeEnum.Update;
			}
		}
		#endregion

		#region Data Members

		//All Available Packages 
		public List<PackageViewModel> AllPackages { get; private set; }

		//Packages available in the current feed that are not yet installed
		public ObservableCollection<PackageViewModel> Packages
		{
			get { return Get<ObservableCollection<PackageViewModel>>("Packages"); }
			set { Set(value, "Packages"); }
		}

		//Packages that are currently installled
		public ObservableCollection<PackageViewModel> InstalledPackages
		{
			get { return Get<ObservableCollection<PackageViewModel>>("InstalledPackages"); }
			set { Set(value, "InstalledPackages"); }
		}

		//Update Packages that are currently installled
		public ObservableCollection<PackageViewModel> UpdateAvailablePackages
		{
			get { return Get<ObservableCollection<PackageViewModel>>("UpdateAvailablePackages"); }
			set { Set(value, "UpdateAvailablePackages"); }
		}

		public string SearchTerm
		{
			get { return Get<string>("SearchTerm"); }
			// The search runs again only when Set reports true, so assigning the same term does
			// not rescan.
			set { if (Set(value, "SearchTerm")) SearchPackages(SearchTerm); }
		}

		#endregion

		#region Commands

		/// <summary>
		/// RefreshCommand receives the search term as its command parameter and filters by it
		/// directly.
		/// </summary>
		public RelayCommand<string> RefreshCommand { get; set; }
		public RelayCommand ResetSearchCommand { get; set; }
		public RelayCommand ResetAllCommand { get; set; }
		public RelayCommand InstallCommand { get; set; }
		public RelayCommand InstallAllCommand { get; set; }
		public RelayCommand UninstallAllCommand { get; set; }
		public RelayCommand UpdateAllCommand { get; set; }
		public RelayCommand UndoAllCommand { get; set; }
		public RelayCommand<string> LearnMoreCommand { get; set; }

		#endregion

		#region Constructors
		public AdaptersViewModel()
		{

		}

		public AdaptersViewModel(IMainWindowBusyService i_MainWindowBusyService)
		{
			_mainWindowBusyService = i_MainWindowBusyService;

			InstallCommand = new RelayCommand(() => { InstallPackagesCommand(); });
			ResetSearchCommand = new RelayCommand(() =>
			{
				// The setter already re-filters when the term really changes, and the explicit
				// call below also clears the hidden flags when the term was already empty.
				SearchTerm = string.Empty;
				SearchPackages(SearchTerm);
			});

			RefreshCommand = new RelayCommand<string>(SearchPackages);
			// Reloads every collection from the feed, and with it the pending change marks.
			ResetAllCommand = new RelayCommand(async () => await LoadPackageCollections());
			InstallAllCommand = new RelayCommand(DoInstallAll);
			UninstallAllCommand = new RelayCommand(DoUninstallAll);
			UpdateAllCommand = new RelayCommand(DoUpdateAll);
			UndoAllCommand = new RelayCommand(DoUndoAll);
			LearnMoreCommand = new RelayCommand<string>(LearnMore);

			// Handles an install request: a payload that is not an InstallSet is ignored.
			// Otherwise each listed id is marked for install and the install runs with no restart
			// prompt and with first-run content copying.
			Mediator.Register<string>("InstallPackages", i_O =>
			{
				InstallSet installSet = i_O as InstallSet;
				if (installSet == null)
					return;

				// A restore can come before the page loaded its collections: only the installed packages are read then.
				if (Packages == null)
					Packages = PackageService.LoadAvailablePackages(AllPackages, InstalledPackages);

				foreach (var id in installSet.Packages)
				{
					// Ids that are not among the not-yet-installed packages are skipped without
					// notice.
					var package = Packages.FirstOrDefault(i_X => i_X.Id == id);
					if (package != null)
						package.ChangeType = PackageViewModel.ChangeTypeEnum.Install;
				}
				// Passing false skips the OK/Cancel prompt, so a successful install goes straight
				// to the restart.
				InstallPackagesCommand(false, true);
			});
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Must finish before anything reads AllPackages or _packageRepository. The feed URL comes
		/// from settings, with a built-in default.
		/// </summary>
		public async Task LoadInstalledPackages()
		{
			string adapterFeedUrl = Settings.Get<string>("Adapters", "AdapterFeedUrl", "https://packages.example/NugetGallery/api/v2/curated-feeds/HoneycombAdapters");
			_packageRepository = AdapterService.CreateComplexRepository(adapterFeedUrl);
			AllPackages = await PackageService.LoadAllPackages(_packageRepository);
			InstalledPackages = PackageService.LoadInstalledPackages(AllPackages);
		}

		/// <summary>
		/// The installed list is loaded first because the available and update lists are derived
		/// from AllPackages and InstalledPackages. The auto-update check runs last because it reads
		/// UpdateAvailablePackages.
		/// </summary>
		public async Task LoadPackageCollections()
		{
			IsBusy = true;
			await LoadInstalledPackages();
			Packages = PackageService.LoadAvailablePackages(AllPackages, InstalledPackages);
			UpdateAvailablePackages = PackageService.LoadUpdateAvailablePackages(InstalledPackages);
			CheckForAutoUpdates();
			IsBusy = false;
		}

		#endregion
		/// <summary>
		/// An update counts only when the preinstalled folder holds a .nupkg whose name without
		/// extension equals the newer package's "Id.Version", ignoring case. For example, id
		/// Foo.Adapter at version 2.1.0 matches FOO.ADAPTER.2.1.0.nupkg. On Yes, the matches are
		/// marked for update and installed without a restart prompt.
		/// </summary>
		private void CheckForAutoUpdates()
		{
			var autoUpdates = UpdateAvailablePackages.Any();
			if (autoUpdates)
			{
				DirectoryInfo di = new DirectoryInfo(Settings.Get<string>("AdapterPreinstalledPath"));

				FileInfo[] Files = di.GetFiles("*.nupkg"); //Getting all files
				var packagesToUpdate = new List<PackageViewModel>();
				foreach (var package in UpdateAvailablePackages)
				{
					foreach (var file in Files)
					{
						var packagePath = Path.GetFileNameWithoutExtension(file.Name);
						var installedPackage = package.UpdatedPackage.Id + "." + package.UpdatedPackage.Version;
						if (string.Equals(packagePath, installedPackage, StringComparison.InvariantCultureIgnoreCase))
						{
							packagesToUpdate.Add(package);
							// One matching file is enough, and the break keeps the package from
							// being added twice.
							break;
						}
					}
				}

				if (packagesToUpdate.Any())
				{
					var result = new MessageBoxService().ShowYesNo(Resources.Update_Adapters_After_New_Install);

					if (result == DialogResults.Yes)
					{

						_mainWindowBusyService.IsBusy = true;
						UpdatePackages(packagesToUpdate);
						InstallPackagesCommand(false);
					}
				}
			}
		}

		/// <summary>
		/// Copies the files of the source folder into the target; an existing file is copied only
		/// when forcing, and forcing also turns on overwrite. An existing target is first moved to
		/// a backup and recreated empty. A missing source returns after logging, and any exception
		/// is logged and swallowed.
		/// </summary>
		public void CopyFiles(string i_SourcePath, string i_TargetPath, bool i_ForceCopy = false, bool i_IncludeSubFolders = false)
		{
			Logger.Trace("Copying files from " + i_SourcePath + " to " + i_TargetPath);

			try
			{

				if (Directory.Exists(i_SourcePath) == false)
				{
					Logger.Trace(i_SourcePath + " does not exist.");
					return;
				}

				if (Directory.Exists(i_TargetPath) == false)
				{
					Logger.Trace("Attempting to create this folder " + i_TargetPath);
					Directory.CreateDirectory(i_TargetPath);
				}
				else
				{

					BackupTargetPath(i_TargetPath);
				}


				Logger.Trace("Getting files from " + i_SourcePath);

				// Takes only the files directly in this folder; subfolders are handled by the
				// recursion below.
				foreach (string filePath in Directory.GetFiles(i_SourcePath, "*.*"))
				{
					var fileInfo = new FileInfo(filePath);
					string fileName = fileInfo.Name;
					var destFile = Path.Combine(i_TargetPath, fileName);

					//Copy the file from sourcepath and place into mentioned target path,
					//Overwrite the file if same file is exist in target path

					if (File.Exists(destFile) == false || i_ForceCopy)
					{

						File.Copy(filePath, destFile, i_ForceCopy);

					}
				}

				if (i_IncludeSubFolders == false)
					return;

				//Copy all the sub directories by recursively calling the same method
				string[] subDirectories = Directory.GetDirectories(i_SourcePath);
				if (subDirectories.Any())
				{
					foreach (string directoryPath in subDirectories)
					{
						var sourceDirectory = new DirectoryInfo(directoryPath);
						string directoryName = sourceDirectory.Name;
						string destFolder = Path.Combine(i_TargetPath, directoryName);

						// Each level repeats the backup check for its own target folder.
						CopyFiles(directoryPath, destFolder, i_ForceCopy, true);
					}
				}

			}
			catch (Exception ex)
			{
				Logger.Trace(ex.Message);
			}
		}


		/// <summary>
		/// Moves the target to the first free "&lt;target&gt;_Backup(n)", counting from 0, then
		/// recreates the target empty. For example, if X_Backup(0) exists and X_Backup(1) does not,
		/// X becomes X_Backup(1). A failure is only logged, and the copy goes on.
		/// </summary>
		private void BackupTargetPath(string i_TargetPath)
		{
			try
			{
				if (Directory.Exists(i_TargetPath) == false)
					return;

				var ctr = 0;
				var backupPath = $"{i_TargetPath}_Backup({ctr})";

				while (Directory.Exists(backupPath))
				{
					ctr++;
					backupPath = $"{i_TargetPath}_Backup({ctr})";
				}

				Directory.Move(i_TargetPath, backupPath);
				Directory.CreateDirectory(i_TargetPath);
			}
			catch (Exception ex)
			{
				Logger.Trace(ex.Message);
			}
		}

		/// <summary>
		/// For every package being installed, updated or already installed, each dependency id that
		/// exactly matches a not-yet-installed package marks that package for install. It runs on a
		/// worker thread, and errors are logged only.
		/// </summary>
		private async Task CheckDependencies()
		{
			try
			{
				await Task.Run(() =>
				{
					foreach (var package in AllPackages.Where(i_X => (i_X.ChangeType == PackageViewModel.ChangeTypeEnum.Install || i_X.ChangeType == PackageViewModel.ChangeTypeEnum.Update || i_X.IsInstalled)).DistinctLastPackages())
					{
						if (package.Dependencies != null && package.Dependencies.Any())
						{
							foreach (var dependencyId in package.Dependencies)
							{
								var dependency = Packages.FirstOrDefault(i_X => i_X.Id.Equals(dependencyId));
								if (dependency != null)
									dependency.ChangeType = PackageViewModel.ChangeTypeEnum.Install;
							}
						}
					}
				});
			}
			catch (Exception ex)
			{
				Logger.Trace(ex.Message);
			}
		}

		/// <summary>
		/// With the prompt on, content is copied after the install and Cancel returns without a
		/// restart. Packages marked Uninstall are not installed and are left out of the id set. Any
		/// install exception skips the set update and shows the message of the last error without
		/// restarting.
		/// </summary>
		private async void InstallPackagesCommand(bool i_PromptForRestart = true, bool isFirstRun = false)
		{
			var adapterPendingPath = Settings.Get<string>("Adapters", "adapterPendingPath", string.Empty);
			if (Directory.Exists(adapterPendingPath) == false)
				Directory.CreateDirectory(adapterPendingPath);

			// Only the first repository of the aggregate serves as the install source.
			var packageManager = new PackageManager(_packageRepository.Repositories.First(), adapterPendingPath);
			var pendingPackageCopyContentToPublicDocs = new List<string>();
			Exception installError = null;
			IsBusy = true;

			await Task.Run(async () =>
			{
				// we should install all dependencies first
				await CheckDependencies();

				var adaptersToAdd = new List<string>();
				// Installed packages with no pending change are installed again, so every kept
				// adapter goes into the pending folder and into adaptersToAdd.
				foreach (var package in AllPackages.Where(i_X => (i_X.ChangeType == PackageViewModel.ChangeTypeEnum.Install || i_X.ChangeType == PackageViewModel.ChangeTypeEnum.Update || i_X.IsInstalled)).DistinctLastPackages())
				{
					PackageViewModel installedPackage = null;
					try
					{
						
						
						// An update installs the newer package; any other state except Uninstall
						// installs the current one.
						if (package.ChangeType == PackageViewModel.ChangeTypeEnum.Update && package.UpdatedPackage != null)
						{
							packageManager.InstallPackage(package.UpdatedPackage.Package, true, true);
							adaptersToAdd.Add(package.Id);
						}
						else if (package.ChangeType != PackageViewModel.ChangeTypeEnum.Uninstall)
						{
							packageManager.InstallPackage(package.Package, true, true);
							adaptersToAdd.Add(package.Id);
							// The match is by name within Packages, so only packages that were not
							// yet installed can need a content copy.
							installedPackage = Packages.FirstOrDefault(i_Package => i_Package.Name.Equals(package.Name));
						}

						if (installedPackage != null && installedPackage.IsCopyContentToPublicDocs)
						{
							// The folder name is the package name with spaces turned into dots, so
							// "My Adapter" becomes "My.Adapter".
							pendingPackageCopyContentToPublicDocs.Add(installedPackage.Name.Replace(' ', '.'));

							if (isFirstRun)
							{
								// On first run the content is copied inside the loop, package by
								// package, and not after it.
								CopyFilesRecursively(adapterPendingPath, pendingPackageCopyContentToPublicDocs.Last());
							}
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex);
						installError = ex;
					}
				}
				if (installError != null)
					return;
				// A non-empty list replaces the recorded set, and an empty one removes it.
				if (adaptersToAdd.Any())
                {
					LocalsetService.UpdateSet(adaptersToAdd);
				}
				else
                {
					LocalsetService.RemoveSet();
				}
				
			});
			IsBusy = false;
			if (installError != null)
			{
				new MessageBoxService().ShowError(installError.Message);
				return;
			}
			if (i_PromptForRestart)
			{
				foreach (var package in pendingPackageCopyContentToPublicDocs)
				{
					CopyFilesRecursively(adapterPendingPath, package);
				}

				MessageBoxService messageBoxService = new MessageBoxService();
				var status = messageBoxService.ShowOkCancel(Resources.AdaptersViewModel_InstallPackagesCommand_Restart_needed_to_complete_installation__Proceed_now_, null, DialogIcons.Question);
				if(status == DialogResults.Cancel)
					return;
			}
			WindowService.RestartApplication(true);
		}

		/// <summary>
		/// Copies "&lt;pending&gt;\&lt;name&gt;\content", subfolders included, into a fixed folder
		/// under the all-users documents folder. CopyFiles backs up that folder first if it exists.
		/// </summary>
		private void CopyFilesRecursively(string i_AdapterPendingPath, string i_PackageName)
		{
			var copyFrom = Path.Combine(i_AdapterPendingPath, i_PackageName, "content");
			var commonDocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
			var pathTo = Path.Combine(commonDocumentsFolder, "Garrolor");
			CopyFiles(copyFrom, pathTo, i_IncludeSubFolders: true);
		}

		#region DynamicViewModelBase
		/// <summary>
		/// Called by the base view model; the load is not awaited by the caller.
		/// </summary>
		public override async void Load()
		{
			await LoadPackageCollections();
		}

		public override void UnLoad()
		{
			
		}

		#endregion
	}
}
