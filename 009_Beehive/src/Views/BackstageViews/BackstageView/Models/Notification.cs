/*
 * Local, bindable copy of an adapter notification. The constructor takes the identity and adapter
 * name once, and Update refreshes the remaining content fields from a newer notification. Title,
 * Body, DateTime, CreatedBy and IsBusy go through the base class's Get/Set, while the other fields
 * are plain auto-properties.
 */
#region

using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.Notification;
using Honeycomb.Sdk.v1_0.Adapter.View;
using System;

#endregion

namespace Beehive.Views.BackstageViews.BackstageView.Models
{
  public class Notification : SimpleModelBase, INotification
  {
    #region Public Properties

    public string AdapterName { get; set; }
    public string Id { get; }
    public string Title { get { return Get<string>(); } set { Set(value, true); } }
    public string Body { get { return Get<string>(); } set { Set(value, true); } }
    public DateTime DateTime { get { return Get<DateTime>(); } set { Set(value, true); } }
    public string CreatedBy { get { return Get<string>(); } set { Set(value, true); } }
    public NotificationType NotificationType { get; set; }
    public DateTime ExpirationTime { get; set; }
    public IView Tile { get; set; }
    public object Token { get; set; }
    public bool IsBusy { get { return Get<bool>(); } set { Set(value, true); } }
    #endregion

    #region Constructors
    /// <summary>
    /// i_Notification must be non-null; a null adapter only leaves AdapterName null.
    /// </summary>
    public Notification(IAdapterNotification i_AdapterNotification, INotification i_Notification) :this()
    {
      AdapterName = i_AdapterNotification?.Name ;
      // Id is get-only, so only this constructor can set it; the parameterless constructor leaves
      // it null.
      Id = i_Notification.Id;

      Update(i_Notification);
    }

    public Notification()
    {
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Copies every content field but leaves Id, AdapterName and IsBusy unchanged.
    /// </summary>
    public void Update( INotification i_Notification)
    {
      Title = i_Notification.Title;
      Body = i_Notification.Body;
      DateTime = i_Notification.DateTime;
      CreatedBy = i_Notification.CreatedBy;
      NotificationType = i_Notification.NotificationType;
      ExpirationTime = i_Notification.ExpirationTime;
      Tile = i_Notification.Tile;
      Token = i_Notification.Token;
    }
    #endregion
  }
}
