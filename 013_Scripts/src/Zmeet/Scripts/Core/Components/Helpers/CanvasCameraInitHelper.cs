/*
 * At Start, points a canvas's world camera at the main camera, using the first canvas in its
 * children when none was assigned.
 */
using CyveVik.Core.Model.Cameras;
using UnityEngine;

namespace CyveVik.Core.Components.Helpers
{
    public class CanvasCameraInitHelper : MonoBehaviour
    {
        [SerializeField]
        private Canvas _canvas;
        
        private void Start()
        {
            _canvas = _canvas ? _canvas : GetComponentInChildren<Canvas>();
            _canvas.worldCamera = CamerasModel.MainCamera;
        }
    }
}
