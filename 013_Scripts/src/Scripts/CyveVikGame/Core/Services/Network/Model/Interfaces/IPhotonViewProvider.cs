/*
 * Exposes a Photon PhotonView and an event raised when its binding state changes.
 */
using System;
using Photon.Pun;

namespace CyveVik.Core.Services.Network.Model.Interfaces
{
    public interface IPhotonViewProvider
    {
        PhotonView PhotonView { get; }
        event Action OnBindingStateChanged;
    }
}
