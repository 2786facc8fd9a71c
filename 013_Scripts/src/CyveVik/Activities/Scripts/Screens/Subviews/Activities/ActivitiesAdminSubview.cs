/*
 * Admin panel listing one ActivityItem per activity id of the configured kind, rebuilt on every
 * enable. Wake and sleep requests from a row edit the non-sleeping list in the shared
 * ActivitiesData and send the whole object to the server, marking the panel as sending until
 * success. A settings request opens at most one settings item at a time. Activity state changes
 * refresh the matching row, and any open settings item is destroyed on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.App.Screens.Game.Admin.Subviews;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Screens.Subviews.Activities
{
  public class ActivitiesAdminSubview : BaseAdminSubview
  {
    #region Fields
    [SerializeField] private ActivityKind _activityKind;
    [SerializeField] private Transform _transformItemsContainer;
    [SerializeField] private Transform _transformSettingsContainer;
    [SerializeField] private ActivityItem _itemPrefab;

    /// <summary>
    /// Rows created by this panel. Each has this panel's handlers subscribed, and RemoveItem
    /// unsubscribes them before destroying the row.
    /// </summary>
    private readonly List<ActivityItem> _items = new();
    /// <summary>
    /// The single open settings item, or null when none is shown.
    /// </summary>
    private BaseSettingsItem _currentSettingsItem;
    #endregion

    #region protected methods
    protected override void OnEnable()
    {
      base.OnEnable();

      RecreateItems();

      ActivitiesStatesModel.OnActivityStateChanged += ActivityStateHandler;
    }

    protected override void OnDisable()
    {
      base.OnDisable();

      ActivitiesStatesModel.OnActivityStateChanged -= ActivityStateHandler;

      // Rows are kept on disable and replaced by RecreateItems on the next enable.
      RemoveSettingsItemIfNeed();
    }
    #endregion

    #region private methods
    #region items
    private void RecreateItems()
    {
      RemoveItems();
      CreateItems();
    }

    private void RemoveItems()
    {
      _items.ForEach(RemoveItem);
      _items.Clear();
    }

    private void CreateItems()
    {
      foreach (var activityId in ActivityEntitiesModel.GetActivitiesIds(_activityKind))
        CreateItem(activityId);
    }

    private void CreateItem(int activityId)
    {
      // The row is activated only after Init and UpdateState. If the prefab is inactive, its
      // OnEnable, which wires the buttons, runs with the id and visibility already set.
      var item = Instantiate(_itemPrefab, _transformItemsContainer);
      item.Init(activityId);

      item.OnWantWakeUp += WantWakeUpHandler;
      item.OnWantSleep += WantSleepHandler;
      item.OnWantSettings += WantSettingsHandler;

      item.UpdateState();

      item.gameObject.SetActive(true);

      _items.Add(item);
    }

    private void RemoveItem(ActivityItem item)
    {
      item.OnWantWakeUp -= WantWakeUpHandler;
      item.OnWantSleep -= WantSleepHandler;
      item.OnWantSettings -= WantSettingsHandler;

      Destroy(item.gameObject);
    }
    #endregion

    #region events
    #region process
    private void ActivityStateHandler(int id, ActivityState oldState, ActivityState newState)
    {
      UpdateItemState(id);
    }
    #endregion

    #region update
    private void UpdateItemState(int id)
    {
      // Find yields null when no row has this id, for example an activity of another kind, so the
      // update is skipped.
      var item = _items.Find(i => i.ActivityId == id);
      item?.UpdateState();
    }
    #endregion

    #region want
    private void WantWakeUpHandler(int id)
    {
      UpdateStateAndSend(id, true);
    }

    private void WantSleepHandler(int id)
    {
      UpdateStateAndSend(id, false);
    }

    private void WantSettingsHandler(int id)
    {
      RemoveSettingsItemIfNeed();

      AddGameSettingsItemIfCan(id);
    }
    #endregion

    #region actions
    private void UpdateStateAndSend(int id, bool isNonSleeping)
    {
      var activitiesData = SharedModel.GetOrInitServer<ActivitiesData>(Core.Constants.DataIds.Activities);

      // A wake adds an entry only when none exists, and a sleep removes one only when present.
      // Waking id 5 when it is already non-sleeping leaves the list unchanged but still sends it.
      var activity = activitiesData.FindNonSleepingActivity(id);
      if (isNonSleeping && activity == null)
        activitiesData.NonSleepingActivities.Add(new ActivityData
        {
          ActivityId = id,
          StartServerTime = ServerService.GetServerTime()
        });
      else if (!isNonSleeping && activity != null)
        activitiesData.NonSleepingActivities.Remove(activity);

      // SetStateAsSent is only reached through onSuccess. A failed send leaves the sending state
      // for other code to clear.
      SetStateAsSending();
      CommunicationSystem.SendServerShared(
        activitiesData,
        onSuccess: () => SetStateAsSent(),
        isForcedWhenSendingDataProcess: true);
    }

    private void AddGameSettingsItemIfCan(int id)
    {
      // For an activity without settings nothing opens. Because WantSettingsHandler already
      // removed any open item, the click just closes it.
      if (!ActivitiesSettingsModel.CanHaveSettings(id))
        return;

      var obj = Instantiate(ActivitiesSettingsModel.GetSettingsPrefab(id), _transformSettingsContainer);
      _currentSettingsItem = obj.GetComponent<BaseSettingsItem>();
      _currentSettingsItem.Init(id);
      _currentSettingsItem.OnStartSending += SetStateAsSending;
      _currentSettingsItem.OnSendingSuccess += SetStateAsSent;
      _currentSettingsItem.OnWantClose += SettingsWantCloseHandler;

      _currentSettingsItem.gameObject.SetActive(true);
    }

    private void SettingsWantCloseHandler()
    {
      // Runs before removal, which nulls _currentSettingsItem. Received settings can now make the
      // row's wake button visible.
      UpdateItemState(_currentSettingsItem.ActivityId);

      RemoveSettingsItemIfNeed();
    }
    #endregion

    #region remove
    private void RemoveSettingsItemIfNeed()
    {
      if (_currentSettingsItem == null)
        return;

      var obj = _currentSettingsItem.gameObject;

      _currentSettingsItem.OnStartSending -= SetStateAsSending;
      _currentSettingsItem.OnSendingSuccess -= SetStateAsSent;
      _currentSettingsItem.OnWantClose -= SettingsWantCloseHandler;

      // Cleared before Destroy, which Unity defers to the end of the frame, so the field never
      // points at a dying object.
      _currentSettingsItem = null;

      Destroy(obj);
    }
    #endregion
    #endregion
    #endregion
  }
}
