/*
 * Hosts a details panel whose view model type is supplied from outside through the ViewModelObject
 * dependency property.
 */
namespace Beehive.Views.BackstageViews.DetailsView
{
	using System;
	using System.Windows;
	using Galvonia.Base;
	using Beehive.Extensions;
	using Galvonia.Behaviors.Messaging;
	
	public partial class DetailsView : ViewBase
	{		
		public static readonly DependencyProperty ViewModelObjectProperty = DependencyProperty.Register("ViewModelObject", typeof(Type), typeof(DetailsView), new PropertyMetadata(null));
		
		public Type ViewModelObject
		{
			get { return (Type)GetValue(ViewModelObjectProperty); }
		    set { SetValue(ViewModelObjectProperty, value); }
		}
		
		#region constructor
		public DetailsView()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Hands ViewBase whatever Type was set on ViewModelObject, or null if none was set.
		/// </summary>
		protected override Type GetViewModelType() => ViewModelObject;
	}
}
