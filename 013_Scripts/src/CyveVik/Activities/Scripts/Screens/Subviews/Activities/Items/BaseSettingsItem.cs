/*
 * Settings panel for one activity. The non-generic base shows the name and wires the send, close
 * and background buttons. A send click raises OnStartSending and hands OnSendingSuccess to the
 * subclass's Send. The generic layer keeps typed Data, listens to ActivitiesSettingsModel for its
 * type, and one frame after enable either uses settings already received or requests them.
 * SetUiFromData runs whenever matching data arrives.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Model.EnumAttributes;
using CyveVik.Core.Systems.Communication;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Activities.Screens.Subviews.Activities.Items
{
  public abstract class BaseSettingsItem : MonoBehaviour
  {
    #region Fields
    [SerializeField] private TMP_Text _textName;
    [SerializeField] private Button _buttonSend;
    [SerializeField] private Button _buttonClose;
    [SerializeField] private Button _buttonBackground;
    #endregion

    #region Events
    public event Action OnStartSending = () => { };
    public event Action OnSendingSuccess = () => { };
    public event Action OnWantClose = () => { };
    #endregion

    #region Properties
    public int ActivityId { get; private set; }
    #endregion

    #region Public methods
    public virtual void Init(int activityId)
    {
      ActivityId = activityId;

      _textName.text = EnumModel.GetEnumName<ActivityEnumAttribute>(activityId);
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Implementations get the success delegate and decide when to call it.
    /// </summary>
    protected abstract void Send(Action onSuccess);

    protected virtual void OnEnable()
    {
      _buttonSend.onClick.AddListener(SendClickHandler);
      _buttonClose.onClick.AddListener(CloseOrBackgroundClickHandler);
      _buttonBackground.onClick.AddListener(CloseOrBackgroundClickHandler);
    }

    protected virtual void OnDisable()
    {
      _buttonSend.onClick.RemoveListener(SendClickHandler);
      _buttonClose.onClick.RemoveListener(CloseOrBackgroundClickHandler);
      _buttonBackground.onClick.RemoveListener(CloseOrBackgroundClickHandler);
    }
    #endregion

    #region Private methods
    #region Handlers
    private void SendClickHandler()
    {
      OnStartSending?.Invoke();
      // Passes the event's delegate as it stands at click time, so handlers added afterwards are
      // not called for this send.
      Send(OnSendingSuccess);
    }

    private void CloseOrBackgroundClickHandler()
    {
      // Close and background clicks share this handler. The owner decides what closing does.
      OnWantClose?.Invoke();
    }
    #endregion
    #endregion
  }

  public abstract class BaseSettingsItem<T> : BaseSettingsItem where T : BaseSettingsData, new()
  {
    #region Properties
    /// <summary>
    /// Starts as a fresh instance, so Data is never null before server data arrives.
    /// </summary>
    protected T Data { get; private set; } = new();
    #endregion

    #region Protected methods
    protected abstract void SetUiFromData();

    protected override void OnEnable()
    {
      base.OnEnable();

      ActivitiesSettingsModel.AddHandler<T>(HandleData);

      // Deferred one frame. When the prefab is active, Instantiate runs OnEnable before the owner
      // calls Init, and ActivityId would still be 0.
      this.CallNextFrame(HandleOrRequestData);
    }

    protected override void OnDisable()
    {
      base.OnDisable();

      ActivitiesSettingsModel.RemoveHandler<T>(HandleData);
    }
    #endregion

    #region Private methods
    #region Request-response
    private void HandleOrRequestData()
    {
      if (ActivitiesSettingsModel.HasReceivedSettings(ActivityId))
      {
        HandleData(ActivitiesSettingsModel.GetSettings<T>(ActivityId));
        return;
      }

      // Fills the placeholder's ids before requesting. The reply arrives through HandleData,
      // registered in OnEnable.
      Data.DataId = Core.Constants.DataIds.ActivitySettings;
      Data.ActivityId = ActivityId;
      CommunicationSystem.RequestActivityUntilSuccess<T>(ActivityId, Core.Constants.DataIds.ActivitySettings);
    }

    private void HandleData(T data)
    {
      // The handler receives settings of type T for every activity, so data for other ids is
      // ignored.
      if (data.ActivityId != ActivityId)
        return;

      Data = data;
      SetUiFromData();
    }
    #endregion
    #endregion
  }
}
