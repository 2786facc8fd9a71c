/*
 * Serializable holder of three movement speed values, with inspector defaults of 3.5, 7 and 5.
 */
using System;
using UnityEngine;

namespace CyveVik.App.Modules.Input.Model.Data
{
    [Serializable]
    public class InputConfigData
    {
        [SerializeField]
        public float _moveSpeed = 3.5f;

        [SerializeField]
        public float _boostedSpeed = 7f;

        [SerializeField]
        public float _minRunningSpeed = 5f;
    }
}
