/*
 * Synchronizes which objects in a fixed list are active. The owner sends how many are active, then
 * their indices in ascending order. Receivers activate the listed objects and deactivate every
 * other one. Both sides must hold the same list in the same order, because only indices travel.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using static PrinoNo.CoreLib.Utils.UnityBased.GameObjectUtil;

namespace CyveVik.Core.Services.Network.Components
{
    public class ActiveStatesPhotonObserver : BasePhotonObserver
    {
        [SerializeField] private List<GameObject> _gameObjects;

        protected override void ProcessSend(PhotonStream stream, PhotonMessageInfo info)
        {
            int activeCount = _gameObjects.Count(IsActiveSelf);

            stream.SendNext(activeCount);

            for (int i = 0; i < _gameObjects.Count; i++)
            {
                if (IsActiveSelf(_gameObjects[i]))
                {
                    stream.SendNext(i);
                }
            }
        }

        protected override void ProcessReceive(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.ReceiveNext() is not int activeCount
                || activeCount < 0 || activeCount > _gameObjects.Count)
            {
                return;
            }

            // For example, with 5 objects and 1 and 3 active, the stream carries 2, 1, 3. Object 0
            // is deactivated and 1 activated, then 2 deactivated and 3 activated, and finally 4 is
            // deactivated by the tail loop. Indices out of order or out of range are still read
            // but skipped.
            int lastIndex = -1;
            for (int i = 0; i < activeCount; i++)
            {
                if (stream.ReceiveNext() is not int index
                    || index <= lastIndex || index >= _gameObjects.Count)
                {
                    continue;
                }

                for (int j = lastIndex + 1; j < index; j++)
                {
                    _gameObjects[j].ChangeStateIfNeed(false);
				}

				lastIndex = index;

                _gameObjects[index].ChangeStateIfNeed(true);
            }

            for (int j = lastIndex + 1; j < _gameObjects.Count; j++)
            {
                _gameObjects[j].ChangeStateIfNeed(false);
            }
        }

        protected override void ProcessFrame()
        {
        }
    }
}
