/*
 * Tests of the Galvonia core. The first test uses the Unity container that the core builds by
 * scanning the test assembly's folder for attributed types, and checks each lifetime the
 * attributes ask for. The other tests cover three things: notification of a property and its
 * dependents in a dynamic view model, delivery of mediator messages to the registered callbacks,
 * and relay commands gated by their can-execute predicate. UnityCore exists once per process, so
 * it is made once in a static field and read back through IoC.Current.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Galvonia;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Threading.Mediator;
using Galvonia.Unity;
using Galvonia.UnityBootstrap;
using Xunit;
using UnityAttribute = Galvonia.UnityBootstrap.Unity;

namespace Inspect.Tests
{
    public class GalvoniaCoreTests
    {
        #region Types for the core

        /// <summary>
        /// No lifetime argument: the first test gets the same object from two resolves, so the
        /// default registers one instance.
        /// </summary>
        [UnityAttribute]
        public class CoreSingleton { }

        /// <summary>
        /// Transient lifetime: every resolve builds a new object, so two resolves differ.
        /// </summary>
        [UnityAttribute(i_Lifetime: UnityLifetime.Transient)]
        public class CoreTransient { }

        /// <summary>
        /// The attribute sits on the interface, and CoreService carries none; resolving
        /// ICoreService still yields a CoreService.
        /// </summary>
        [UnityAttribute(Type = UnityType.Interface)]
        public interface ICoreService { }
        public class CoreService : ICoreService { }

        /// <summary>
        /// No attribute, so the scan does not register it; the first test resolves it through
        /// EnsureGetInstance and a plain resolve.
        /// </summary>
        public class Unregistered { }

        public class OrderViewModel : DynamicViewModelBase
        {
            public OrderViewModel()
            {
                // The can-execute predicate is the method below, so its DependsUpon on Quantity is
                // what raises CanExecuteChanged when Quantity changes.
                SaveCommand = new RelayCommand(() => { }, CanExecute_SaveCommand);
            }

            public int Quantity
            {
                // Get and Set are given no property name; Set raises nothing when the value is
                // unchanged, as the repeated assignment in the second test shows.
                get => Get<int>();
                set => Set(value);
            }

            /// <summary>
            /// Total has no setter, and DependsUpon makes a Quantity change raise "Total" right
            /// after "Quantity".
            /// </summary>
            [DependsUpon(nameof(Quantity))]
            public int Total => Quantity * 2;

            public RelayCommand SaveCommand { get; }

            [DependsUpon(nameof(Quantity))]
            public bool CanExecute_SaveCommand() => Quantity > 0;
        }

        #endregion

        /// <summary>
        /// The core, set up as the program does: scanning the folder of the program's assemblies.
        /// UnityCore is one per process: every test that needs it initializes it with these settings.
        /// </summary>
        private static readonly UnityCore Core = UnityCore.Initialize(new CoreSettings
        {
            DefaultPath = Path.GetDirectoryName(typeof(GalvoniaCoreTests).Assembly.Location)
        });

        [Fact]
        public void UnityCore_RegistersTheAssemblysUnityTypes_WithTheirLifetimes()
        {
            Assert.NotNull(Core);
            var container = IoC.Current.Container;

            Assert.Same(container.GetInstance<CoreSingleton>(), container.GetInstance<CoreSingleton>());
            Assert.NotSame(container.GetInstance<CoreTransient>(), container.GetInstance<CoreTransient>());
            Assert.IsType<CoreService>(container.GetInstance<ICoreService>());
            // The core registers ICoreSettings itself, as one instance.
            Assert.Same(container.GetInstance<ICoreSettings>(), container.GetInstance<ICoreSettings>());
            // The two calls return one object, so an unregistered type resolved this way is kept,
            // not built anew on the next resolve.
            Assert.Same(IoC.Current.EnsureGetInstance(typeof(Unregistered), null), container.GetInstance<Unregistered>());
        }

        [Fact]
        public void Set_RaisesThePropertyAndItsDependents_AndReevaluatesTheDependentCommand()
        {
            var viewModel = new OrderViewModel();
            var raised = new List<string>();
            int canExecuteChanged = 0;
            viewModel.PropertyChanged += (i_sender, i_e) => raised.Add(i_e.PropertyName);
            viewModel.SaveCommand.CanExecuteChanged += (i_sender, i_e) => canExecuteChanged++;
            // Quantity starts at 0, and 0 > 0 is false.
            Assert.False(viewModel.SaveCommand.CanExecute(null));

            viewModel.Quantity = 3;
            // Same value again: nothing more is raised, so the list stays at two names and the
            // count at 1.
            viewModel.Quantity = 3;

            Assert.Equal(new[] { "Quantity", "Total" }, raised);
            Assert.Equal(1, canExecuteChanged);
            Assert.True(viewModel.SaveCommand.CanExecute(null));
            // Total = Quantity * 2 = 3 * 2 = 6.
            Assert.Equal(6, viewModel.Total);
        }

        [Fact]
        public async Task Mediator_DeliversToTheRegistered_UntilTheyUnRegister()
        {
            var mediator = new Mediator(null, null);
            var received = new List<object>();
            var other = new List<object>();
            // Each callback's target is its list, which lets UnRegisterInstance(other) below
            // remove only other's registration.
            mediator.Register("Message", received.Add);
            mediator.Register("Message", other.Add);

            await mediator.NotifyColleagues("Message", 1);
            // "Another" has no registrations, so 2 reaches neither list.
            mediator.TriggerColleagues("Another", 2);
            mediator.UnRegisterInstance(other);
            // other is unregistered by now, so 3 reaches only received.
            mediator.TriggerColleagues("Message", 3, false);
            // With no arguments every remaining registration goes, so 4 reaches no one and
            // received ends as 1, 3.
            mediator.UnRegister();
            mediator.TriggerColleagues("Message", 4);

            Assert.Equal(new object[] { 1, 3 }, received);
            Assert.Equal(new object[] { 1 }, other);
        }

        [Fact]
        public void RelayCommand_ExecutesOnlyWhenItsCanExecuteAllows()
        {
            bool allowed = false;
            var runs = new List<string>();
            // The predicate reads allowed on each call, so the same command is refused first and
            // runs once allowed is true.
            var command = new RelayCommand(() => runs.Add("plain"), () => allowed);
            var typed = new RelayCommand<string>(runs.Add, i_text => i_text != null);

            command.Execute(null);
            // Null fails the typed predicate, so nothing is added.
            typed.Execute(null);
            allowed = true;
            command.Execute(null);
            typed.Execute("typed");

            Assert.True(command.CanExecute(null));
            Assert.False(typed.CanExecute(null));
            Assert.Equal(new[] { "plain", "typed" }, runs);
        }
    }
}
