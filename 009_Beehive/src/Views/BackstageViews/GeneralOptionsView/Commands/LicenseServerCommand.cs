using Beehive.Helpers;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Beehive.Services;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Models;
using Galvonia.UniversalSettings;

namespace Beehive.Views.BackstageViews.GeneralOptionsView.Commands
{
    /// <summary>
    /// License Server Command
    /// </summary>
    /// <seealso cref="Galvonia.Interfaces.IRelayCanExecuteParamCommand{System.Object}" />
    /// <seealso cref="Beehive.Views.BackstageViews.GeneralOptionsView.Commands.ILicenseServerCommand" />
    public class LicenseServerCommand : IRelayCanExecuteParamCommand<Object>, ILicenseServerCommand
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        public GeneralOptionsViewModel ViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseServerCommand"/> class.
        /// </summary>
        public LicenseServerCommand() : base()
        {

        }

        /// <summary>
        /// Called when [command].
        /// </summary>
        /// <param name="i_obj">The i object.</param>
        public void ExecuteCommand(object i_obj)
        {
            // Settings are saved before licensing starts, so they are persisted before any restart
            // below.
            Settings.Save();
            // The license-server input is disabled whatever the outcome. This method never
            // re-enables it, including when licensing fails.
            ViewModel.IsLicenseServerEnable = false;
            HexLicense.LicenseInitialize(ViewModel.LicenseServerValue);

            var messageBoxService = new MessageBoxService();
            // IsLicensed is read only after LicenseInitialize has run with the entered server
            // value.
            if (HexLicense.IsLicensed)
            {
              
                // The dialog offers a single button, whose result is RestartNow.
                var buttons = new List<CustomMessageBoxButton>
                    {
                        new CustomMessageBoxButton
                        {
                            IsDefault = true,
                            IsImportant = true,
                            Result = RestartTypes.RestartNow,
                            Text = Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_RestartNow_Button
                        }
                    };

                var result = messageBoxService.ShowCustom<RestartTypes>(Properties.Resources.GeneralOptionsViewModel_ThisOperationRequiresToRestart_NowOrLater_Text,
                    Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_Restart_Caption,
                    buttons);

                // Any other result continues without a restart, and the new license applies only
                // after a later restart.
                if (result == RestartTypes.RestartNow)
                {
                    WindowService.RestartApplication(true);
                }

               
           } else
            {
                // When not licensed, only a warning is shown and there is no restart.
                messageBoxService.Show(Properties.Resources.GeneralOptionsView_LicenseServer_Warning, Properties.Resources.Warning_MessageBox_Caption);
            }
            
        }

        /// <summary>
        /// Determines whether this instance [can execute command] the specified i_object.
        /// </summary>
        /// <param name="i_obj">The i_object.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute command] the specified i_object; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecuteCommand(object i_obj)
        {
            return true;
        }

        /// <summary>
        /// Wires the specified i_ vm.
        /// </summary>
        /// <param name="i_Vm">The i_ vm.</param>
        public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
        {
            // https://social.msdn.microsoft.com/Forums/vstudio/en-US/75270313-b032-4c33-9f63-4f3c01b146c3/dependent-checkbox-binding-to-a-deletecommand-problem
            ViewModel = i_Vm as GeneralOptionsViewModel;
            return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
        }
        /// <summary>
        /// RestartNow is 0, the enum's default value, so a default-valued result compares equal to
        /// it.
        /// </summary>
        private enum RestartTypes

        {
            RestartNow = 0
        }
    }
}
