/*
 * Serializable config data holding the starting volume for video streams.
 */
using System;
using UnityEngine;

namespace CyveVik.App.Modules.World.Model.Configs
{
    [Serializable]
    public class WorldConfigData
    {
        [SerializeField]
        public float _startVideoStreamsVolume = 1f;
    }
}
