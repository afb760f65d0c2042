/*
 * Command contracts that pair an execute method with a can-execute check, plus a Wire method that
 * takes a view model and returns a RelayCommand; variants differ in view model type and parameter.
 */
namespace Galvonia.Interfaces
{
	public interface IRelayCanExecuteCommandSimple
	{
		void ExecuteCommand();
		bool CanExecuteCommand();
		Commands.RelayCommand Wire(object i_Vm);
	}

	public interface IRelayCanExecuteCommand<T>
	{
		void ExecuteCommand();
		bool CanExecuteCommand();
		Commands.RelayCommand Wire(T i_Vm);
	}

	public interface IRelayCanExecuteParamCommand<TArg>
	{
		void ExecuteCommand(TArg i_Param);
		bool CanExecuteCommand(TArg i_param);
		/// <summary>
		/// Returns RelayCommand&lt;TArg&gt;, matching the parameter both methods above take.
		/// </summary>
		Commands.RelayCommand<TArg> Wire(Base.DynamicViewModelBase i_Vm);
	}

	public interface IRelayCanExecuteSimpleCommand
	{
		void ExecuteCommand();
		bool CanExecuteCommand();
		Commands.RelayCommand Wire(Base.DynamicViewModelBase i_Vm);
	}

	/// <summary>
	/// Raises property-change and can-execute-change notifications by name.
	/// </summary>
	public interface ISupportDependsUpon
	{
		void RaisePropertyChanged(string name);
		void RaiseCanExecuteChangedEvent(string i_canExecuteName);
	}
}
