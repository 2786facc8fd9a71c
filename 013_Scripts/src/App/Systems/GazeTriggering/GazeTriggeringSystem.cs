/*
 * On each camera pose update, picks the object under the gaze, shows a cursor for it after a short
 * delay and lets it act on clicks. Selection casts the gaze ray through near, middle and far
 * trigger layers and then the floor, each with its own range, and falls back to registered non-ray
 * triggers; the first respected trigger wins, and GazeTriggerModel holds the current trigger and
 * hit point. A change of trigger hides the cursor, swaps its texture and scale and restarts the
 * show delay, and the cursor is then placed on every update according to the trigger's view kind.
 * Ray triggers count only if their exact type is enabled, while non-ray triggers register
 * themselves while enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Constants;
using CyveVik.App.Systems.GazeTriggering.Components;
using CyveVik.App.Model.GazeTrigger;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;
using CyveVik.App.Model.GazeTrigger.Enumerations;
using CyveVik.App.Model.GazeTrigger.Interfaces;
using CyveVik.App.Modules.Input;
using PrinoNo.AssFramework.Core.Systems;
using PrinoNo.CoreLib.Constants;
using PrinoNo.CoreLib.Patterns.Singleton;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;
using CyveVik.Core.Model.Cameras;

namespace CyveVik.App.Systems.GazeTriggering
{
    public class GazeTriggeringSystem : BaseMonoSystem<GazeTriggeringSystem>
    {
        /// <summary>
        /// Its order decides which non-ray trigger wins when several pass their conditions.
        /// </summary>
        private static readonly List<NonRayGazeTrigger> NonRayGazeTriggers = new List<NonRayGazeTrigger>();
        /// <summary>
        /// Ray triggers are accepted only when their exact runtime type is listed. A List allows
        /// duplicates, so each Enable call needs its own Disable.
        /// </summary>
        private static readonly List<Type> EnabledTriggerTypes = new List<Type>();
        /// <summary>
        /// Shared triggers used for a hit of a given type in place of a component on the hit
        /// object; Awake registers the scene's floor trigger here.
        /// </summary>
        private static readonly Dictionary<Type, BaseGazeTrigger> DefaultTriggerByType = new Dictionary<Type, BaseGazeTrigger>();
        /// <summary>
        /// RaycastNonAlloc returns hits in no set order, so they are sorted nearest first before
        /// blockers and triggers are checked.
        /// </summary>
        private static readonly Comparer<RaycastHit> HitDistanceComparer = Comparer<RaycastHit>.Create((a, b) => a.distance.CompareTo(b.distance));
		
        private static Material _triggerViewMaterial;
        /// <summary>
        /// Time.time from which the cursor of a newly chosen trigger may appear.
        /// </summary>
        private static float _timeToShowTrigger;
        private static bool _isTriggerShown;
        /// <summary>
        /// Set by a gaze click and cleared on the next pose update, whether or not a trigger was
        /// processed.
        /// </summary>
        private static bool _wasClick;
		
        /// <summary>
        /// Range of each ray pass. For example, a near-layer object 6 units away is missed with the
        /// default of 5.
        /// </summary>
        [SerializeField] private float _maxNearDistance = 5;
        [SerializeField] private float _maxMiddleDistance = 25;
        [SerializeField] private float _maxFarDistance = 500;
        [SerializeField] private float _maxFloorDistance = 200;
        [SerializeField] private float _showTriggerDelay = 0.1f;
        [SerializeField] private Transform _transformTriggerView;
        [SerializeField] private Renderer _rendererTriggerView;
        [SerializeField] private FloorGazeTrigger _floorGazeTrigger;

        private static Material TriggerViewMaterial
        {
            get
            {
                // Renderer.material hands back a per-renderer instance, so it is cached; Unity's
                // object truth test also fetches it again if the cached one was destroyed.
                _triggerViewMaterial = _triggerViewMaterial ? _triggerViewMaterial : Instance._rendererTriggerView.material;
                return _triggerViewMaterial;
            }
        }

        public static void RegisterNonRay(NonRayGazeTrigger trigger)
        {
            NonRayGazeTriggers.Add(trigger);
        }

        public static void UnregisterNonRay(NonRayGazeTrigger trigger)
        {
            NonRayGazeTriggers.Remove(trigger);
        }

        public static void EnableRayTriggers<T>() where T : BaseGazeTrigger, new()
        {
            EnabledTriggerTypes.Add(typeof(T));
        }

        public static void DisableRayTriggers<T>() where T : BaseGazeTrigger, new()
        {
            EnabledTriggerTypes.Remove(typeof(T));
        }

        private void Awake()
        {
            EnableRayTriggers<FloorGazeTrigger>();
            EnableRayTriggers<TargetGazeTrigger>();
            EnableRayTriggers<PlayerTargetGazeTrigger>();
            // Keyed by runtime type, so a floor hit uses this instance instead of searching the
            // hit collider.
            DefaultTriggerByType[_floorGazeTrigger.GetType()] = _floorGazeTrigger;
        }

        private new void OnEnable()
        {
            CamerasModel.OnPoseUpdated += CamerasPoseUpdatedHandler;
            InputModule.OnGazeClick += GazeClickHandler;
        }

        private new void OnDisable()
        {
            CamerasModel.OnPoseUpdated -= CamerasPoseUpdatedHandler;
            InputModule.OnGazeClick -= GazeClickHandler;
        }

        private void OnDestroy()
        {
            // Clears the static cache so a later instance fetches its own renderer's material.
            _triggerViewMaterial = null;
        }

        private static void CamerasPoseUpdatedHandler()
        {
            // Selection runs before processing, so a click goes to the trigger chosen for this
            // pose.
            ChangeCurrentTriggerIfNeed();
            ProcessCurrentTrigger();
        }

        private static void GazeClickHandler()
        {
            _wasClick = true;
        }

        private static void ChangeCurrentTriggerIfNeed()
        {
            BaseGazeTrigger triggerNew = DetermineCurrentTrigger(out var triggerPoint);
            GazeTriggerModel.ChangeTriggerPoint(triggerPoint);

            // Compared by reference: while the same trigger stays under the gaze it keeps its
            // cursor and delay, and only the hit point moves.
            if (triggerNew != (BaseGazeTrigger) GazeTriggerModel.CurrentTrigger)
            {
                ChangeCurrentTrigger(triggerNew);
            }
        }

        private static void ChangeCurrentTrigger(IGazeTrigger trigger)
        {
            GazeTriggerModel.ChangeCurrent(trigger);
            ChangeTriggerView(trigger);
        }

        private static void ChangeTriggerView(IGazeTrigger trigger)
        {
            // The cursor hides on every change. With null it stays hidden; otherwise it shows
            // after the delay, e.g. a change at Time.time 10.0 with the default 0.1 shows it from
            // 10.1.
            ShowHideTrigger(false);

            if (trigger != null)
            {
                _timeToShowTrigger = Time.time + Instance._showTriggerDelay;
                TriggerViewMaterial.mainTexture = trigger.CursorTexture;
                Instance._transformTriggerView.localScale = Vector3.one * trigger.ViewSize;
            }
        }

        private static void ProcessCurrentTrigger()
        {
            if (GazeTriggerModel.CurrentTrigger != null)
            {
                ShowTriggerIfCan();
                UpgradeTriggerViewPose();
                ProcessTriggerIfCan();
            }
        }
        
        private static void ShowTriggerIfCan()
        {
            // Flips to shown once, when the delay has passed.
            if (_isTriggerShown == false && Time.time >= _timeToShowTrigger)
            {
                ShowHideTrigger(true);
            }
        }
        
        private static void ShowHideTrigger(bool isTriggerShown)
        {
            _isTriggerShown = isTriggerShown;
            Instance._transformTriggerView.gameObject.SetActive(isTriggerShown);
        }

        private static void UpgradeTriggerViewPose()
        {
            Vector3 triggerPoint = GazeTriggerModel.TriggerPoint;
            GazeTriggerViewKind triggerViewKind = GazeTriggerModel.CurrentTrigger.ViewKind;
            float triggerViewOffset = GazeTriggerModel.CurrentTrigger.ViewOffset;
            Camera cameraMain = CamerasModel.MainCamera;
            Vector3 cameraMainPosition = CamerasModel.MainCameraTransform.position;
            Transform transformTriggerView = Instance._transformTriggerView;
            bool isNonRay = GazeTriggerModel.CurrentTrigger.IsNonRay;
		
            // The hit point is projected to viewport coordinates, and the cursor is placed at that
            // screen spot just past the near clip plane plus the offset, facing the camera.
            // Non-ray triggers have no hit point, so they use the fixed CoreLibValues.Half3
            // viewport point instead.
            if (triggerViewKind == GazeTriggerViewKind.NearFrustum || isNonRay)
            {
                Vector3 viewPoint = isNonRay ? CoreLibValues.Half3 : cameraMain.WorldToViewportPoint(triggerPoint);
                Vector3 newTriggerViewPosition = cameraMain.ViewportToWorldPoint(new Vector3(viewPoint.x, viewPoint.y, cameraMain.nearClipPlane + triggerViewOffset));
                Quaternion newTriggerViewRotation = Quaternion.LookRotation((cameraMainPosition - newTriggerViewPosition).normalized, Vector3.up);

                transformTriggerView.position = newTriggerViewPosition;
                transformTriggerView.rotation = newTriggerViewRotation;
            }
            else if (triggerViewKind == GazeTriggerViewKind.FacingToCamera)
            {
                // The cursor is moved from the hit point toward the camera by the offset, so an
                // offset of 1 puts it one unit closer along that line.
                Vector3 lookNormal = (cameraMainPosition - triggerPoint).normalized;
                Vector3 newTriggerViewPosition = triggerPoint + lookNormal * triggerViewOffset;
                Quaternion newTriggerViewRotation = Quaternion.LookRotation(lookNormal, Vector3.up);
			
                transformTriggerView.position = newTriggerViewPosition;
                transformTriggerView.rotation = newTriggerViewRotation;
            }
            else if (triggerViewKind == GazeTriggerViewKind.FacingUp)
            {
                Vector3 newTriggerViewPosition = triggerPoint + Vector3.up * triggerViewOffset;
                // The forward axis points up; the up hint is the camera-to-cursor direction taken
                // from the cursor's previous position, because the new position is assigned
                // afterwards.
                Quaternion newTriggerViewRotation = Quaternion.LookRotation(Vector3.up, (transformTriggerView.position - cameraMainPosition).normalized);
			
                transformTriggerView.position = newTriggerViewPosition;
                transformTriggerView.rotation = newTriggerViewRotation;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
		
        private static void ProcessTriggerIfCan()
        {
            // A click during the show delay is dropped, because the flag below is cleared in
            // either case.
            if (_isTriggerShown)
            {
                GazeTriggerModel.CurrentTrigger.Process(_wasClick);
            }

            _wasClick = false;
        }

        private static BaseGazeTrigger DetermineCurrentTrigger(out Vector3 triggerPoint)
        {
            triggerPoint = Vector3.zero;

            // Gaze disabled or drone eye mode yields no trigger, which clears the current one.
            if (InputModule.CanGaze == false || EyeModel.CurrentMode == EyeMode.Drone)
            {
                return null;
            }
		
            Ray ray = CamerasModel.MainCamera.ScreenPointToRay(InputModule.LastGazePosition);
		
            // Passes run in order and the first non-null result wins: near within 5, middle within
            // 25 and far within 500 by default, then the floor within 200 with its own blockers,
            // then non-ray triggers. Each pass overwrites triggerPoint, so a failed pass leaves it
            // zero and the non-ray fallback keeps that zero.
            return TryDetermineTrigger<BaseGazeTrigger>(ray, Layers.TriggerBlockers, Layers.NearTriggerLayer, Instance._maxNearDistance, out triggerPoint) ??
                   TryDetermineTrigger<BaseGazeTrigger>(ray, Layers.TriggerBlockers, Layers.MiddleTriggerLayer, Instance._maxMiddleDistance, out triggerPoint) ??
                   TryDetermineTrigger<BaseGazeTrigger>(ray, Layers.TriggerBlockers, Layers.FarTriggerLayer, Instance._maxFarDistance, out triggerPoint) ??
                   TryDetermineTrigger<FloorGazeTrigger>(ray, Layers.FloorBlockers, Layers.FloorLayer, Instance._maxFloorDistance, out triggerPoint) ??
                   TryDetermineNonRayTrigger();
        }

        private static BaseGazeTrigger TryDetermineTrigger<T>(Ray ray, LayerMask layerMaskBlockers, int layer, float maxDistance, out Vector3 triggerPoint) where T : BaseGazeTrigger
        {
            triggerPoint = Vector3.zero;

            // The mask combines the blockers with the single target layer, so the cast sees
            // nothing else.
            int layerMask = (int) layerMaskBlockers | (int) PhysicsUtil.GetLayerMask(layer);
            int hitsCount = Physics.RaycastNonAlloc(ray, PhysicsUtil.Results, maxDistance, layerMask);
            Array.Sort(PhysicsUtil.Results, 0, hitsCount, HitDistanceComparer);

            for (int i = 0; i < hitsCount; i++)
            {
                RaycastHit hit = PhysicsUtil.Results[i];
                int hitLayer = hit.collider.gameObject.layer;

                // The nearest blocker ends the pass with no trigger unless a respected trigger on
                // the target layer lies closer. A target-layer hit whose trigger is not respected
                // is skipped and the search goes on.
                if (PhysicsUtil.Contains(layerMaskBlockers, hitLayer))
                {
                    return null;
                }

                if (hitLayer == layer)
                {
                    BaseGazeTrigger trigger = TryDetermineTrigger<T>(hit, out triggerPoint);
				
                    if (trigger != null)
                    {
                        return trigger;
                    }
                }
            }
		
            return null;
        }

        private static BaseGazeTrigger TryDetermineTrigger<T>(RaycastHit hit, out Vector3 triggerPoint) where T : BaseGazeTrigger
        {
            // A default registered for T comes first; otherwise T is searched on the hit collider
            // and its parents. Only the floor trigger is registered, so the BaseGazeTrigger passes
            // never find a default.
            BaseGazeTrigger trigger = CollectionsUtil.GetOrNull(typeof(T), DefaultTriggerByType);
            trigger = trigger == null ? hit.collider.GetComponentInParent<T>() : trigger;
		
            if (trigger != null && IsRespectedTrigger(trigger))
            {
                triggerPoint = hit.point;
                return trigger;
            }
		
            triggerPoint = Vector3.zero;
            return null;
        }
        
        private static BaseGazeTrigger TryDetermineNonRayTrigger()
        {
            // The first registered trigger whose conditions pass is returned.
            foreach (NonRayGazeTrigger trigger in NonRayGazeTriggers)
            {
                if (IsRespectedTrigger(trigger))
                {
                    return trigger;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Non-ray triggers skip the type check. Others need their exact type enabled, so an
        /// unlisted subclass of TargetGazeTrigger is rejected even though its base type is enabled.
        /// Conditions are checked only after the type passes.
        /// </summary>
        private static bool IsRespectedTrigger(IGazeTrigger trigger) =>
            (trigger is NonRayGazeTrigger || EnabledTriggerTypes.Contains(trigger.GetType())) && trigger.AreConditionsRespected();
    }
}
