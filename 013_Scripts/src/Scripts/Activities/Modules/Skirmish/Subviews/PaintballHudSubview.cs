/*
 * Shows a banner naming the shooter and the player hit whenever a BulletOtherPlayerVolatileData
 * message arrives through ChatService, then hides it after _delay seconds. The handler is
 * registered in OnEnable and removed in OnDisable, and the container starts hidden on each enable.
 * Messages missing either name are ignored.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Services.Chat;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Skirmish.Subviews
{
    public class PaintballHudSubview : BaseHudSubview
    {
        [SerializeField] private GameObject _gameObjectContainer;
        [SerializeField] private TextMeshProUGUI _textSenderName;
        [SerializeField] private TextMeshProUGUI _textOtherName;

        /// <summary>
        /// Seconds the banner stays visible after the latest hit; WaitForSeconds measures scaled
        /// time.
        /// </summary>
        [SerializeField] private float _delay = 3f;

        private Coroutine _coroutine;

        protected override void OnEnable()
        {
            base.OnEnable();
            _gameObjectContainer.SetActive(false);
            ChatService.DataEvents.AddHandler<BulletOtherPlayerVolatileData>(BulletOtherPlayerHandler);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ChatService.DataEvents.RemoveHandler<BulletOtherPlayerVolatileData>(BulletOtherPlayerHandler);
        }

        private void BulletOtherPlayerHandler(BulletOtherPlayerVolatileData data)
        {
            var otherName = data.OtherName;
            var senderName = data.SenderName;
            if (!string.IsNullOrEmpty(otherName) && !string.IsNullOrEmpty(senderName))
            {
                _gameObjectContainer.SetActive(true);
                _textOtherName.text = otherName;
                _textSenderName.text = senderName;
                // Stops any earlier hide timer so it cannot hide the newer banner early. Example:
                // hits at 0s and 2s with a 3s delay hide the banner at 5s, not 3s.
                CoroutinesUtil.StopIfNotNull(ref _coroutine, this);
                _coroutine = StartCoroutine(HideContainerCoroutine());
            }
        }

        private IEnumerator HideContainerCoroutine()
        {
            yield return new WaitForSeconds(_delay);
            _gameObjectContainer.SetActive(false);
        }
    }
}
