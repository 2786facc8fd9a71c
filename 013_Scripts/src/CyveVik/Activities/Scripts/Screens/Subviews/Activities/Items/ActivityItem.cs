/*
 * One activity row: shows the activity's name, picks which buttons are visible from its sleep
 * state and settings availability, and forwards button clicks as events carrying its id. Init must
 * run before UpdateState, because both read ActivityId. Button listeners are attached only while
 * the row is enabled.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.EnumAttributes;
using CyveVik.Activities.Model.Enumerations;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Activities.Screens.Subviews.Activities.Items
{
  public class ActivityItem : MonoBehaviour
  {
    #region Fields
    [SerializeField] private TMP_Text _textName;
    [SerializeField] private Button _buttonWakeUp;
    [SerializeField] private Button _buttonSleep;
    [SerializeField] private Button _buttonSettings;
    [SerializeField] private GameObject _gameObjectNonSleep;
    #endregion

    #region Events
    /// <summary>
    /// Initialized with empty handlers, so Invoke has a target even when nobody subscribes.
    /// </summary>
    public event Action<int> OnWantWakeUp = id => { };
    public event Action<int> OnWantSleep = id => { };
    public event Action<int> OnWantSettings = id => { };
    #endregion

    #region Properties
    public int ActivityId { get; private set; }
    #endregion

    #region Public methods
    public void Init(int activityId)
    {
      ActivityId = activityId;

      _textName.text = EnumModel.GetEnumName<ActivityEnumAttribute>(activityId);
    }

    public void UpdateState()
    {
      // Every state other than Sleeping counts as non-sleeping.
      var isSleeping = ActivitiesStatesModel.GetActivityState(ActivityId) == ActivityState.Sleeping;
      var isNonSleeping = !isSleeping;

      var canHaveSettings = ActivitiesSettingsModel.CanHaveSettings(ActivityId);
      // Ready to wake when settings have arrived, or when the activity has no settings to wait
      // for.
      var gameIsDataPrepared = ActivitiesSettingsModel.HasReceivedSettings(ActivityId) || !canHaveSettings;

      _gameObjectNonSleep.SetActive(isNonSleeping);

      _buttonSleep.gameObject.SetActive(isNonSleeping);
      // A sleeping activity with settings shows the settings button and hides wake until its
      // settings arrive, then shows both. A non-sleeping activity shows only the sleep button and
      // the marker.
      _buttonSettings.gameObject.SetActive(isSleeping && canHaveSettings);
      _buttonWakeUp.gameObject.SetActive(isSleeping && gameIsDataPrepared);
    }
    #endregion

    #region mono
    private void OnEnable()
    {
      _buttonWakeUp.onClick.AddListener(WakeUpClickHandler);
      _buttonSleep.onClick.AddListener(WakeSleepClickHandler);
      _buttonSettings.onClick.AddListener(SettingsClickHandler);
    }

    private void OnDisable()
    {
      _buttonWakeUp.onClick.RemoveListener(WakeUpClickHandler);
      _buttonSleep.onClick.RemoveListener(WakeSleepClickHandler);
      _buttonSettings.onClick.RemoveListener(SettingsClickHandler);
    }
    #endregion

    #region Private methods
    #region Handlers
    private void WakeUpClickHandler()
    {
      OnWantWakeUp?.Invoke(ActivityId);
    }

    private void WakeSleepClickHandler()
    {
      OnWantSleep?.Invoke(ActivityId);
    }

    private void SettingsClickHandler()
    {
      OnWantSettings?.Invoke(ActivityId);
    }
    #endregion
    #endregion
  }
}
