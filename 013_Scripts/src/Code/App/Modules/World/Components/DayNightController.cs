/*
 * Drives a day-night cycle from a single hour value. Each frame it may recompute the hour from
 * shared weather data (start hour, speed, server time) and rotate the sun and moon by it. Only
 * when the hour has moved at least 0.01 since the last application does it fade sun intensity and
 * skybox during the one-hour transitions, and toggle stars, lights and RenderSettings.sun on
 * crossing the night boundaries. Weather data is read in Start and replaced by each WeatherData
 * event received while enabled.
 */
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Listing;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Services.Server;

namespace CyveVik.App.Modules.World.Components
{
    public class DayNightPerformer : ListedMonoBehaviour<DayNightPerformer>
    {
        [SerializeField] private bool _toUpdateHourByTime = true;

        [Range(0f, 24f)]
        [SerializeField] private float _hour;
        
        [SerializeField] private Transform _transformSun;
        [SerializeField] private Transform _transformMoon;
        
        [SerializeField] private GameObject _gameObjectStars;
        
        [SerializeField] private Material _materialSkyDay;
        [SerializeField] private Material _materialSkyNight;
        
        private Light _lightSun;
        private Light _lightMoon;

        /// <summary>
        /// Base intensity captured once in InitLight, so each transition scales from it instead of
        /// from an already dimmed value.
        /// </summary>
        private float _intensitySun;

        private const float UpHour = 8;
        private const float DownHour = 20;
        private const float Transition = 1;

        private const float ApplyTickInHours = 0.01f;
        private const float Hours24 = 24;
        private const float SecondsInHour = 3600f;
        
        /// <summary>
        /// Seeded from the stars' active flag, so the first application only toggles lights when
        /// the scene disagrees with the hour.
        /// </summary>
        private bool _isNightTime;

        private WeatherData _weather = new WeatherData();

        /// <summary>
        /// MaxValue makes the first ApplyHourIfNeed always apply.
        /// </summary>
        private float _lastHour = float.MaxValue;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            SharedModel.DataEvents.AddHandler<WeatherData>(WeatherHandler);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            SharedModel.DataEvents.RemoveHandler<WeatherData>(WeatherHandler);
        }

        private void Start()
        {
            InitLight();
            InitWeather();
        }

        private void Update()
        {
            UpdateHourIfNeed();
            ChangeAngles();
            ApplyHourIfNeed();
        }

        private void InitLight()
        {
            _lightSun = _transformSun.GetComponentInChildren<Light>(true);
            _lightMoon = _transformMoon.GetComponentInChildren<Light>(true);
            _intensitySun = _lightSun.intensity;
        }

        private void InitWeather()
        {
            _isNightTime = _gameObjectStars.activeSelf;
            _weather = SharedModel.GetOrInitServer<WeatherData>();
        }

        private void WeatherHandler(WeatherData weatherData)
        {
            _weather = weatherData;
        }

        private void UpdateHourIfNeed()
        {
            if (!_toUpdateHourByTime)
                return;
            
            float deltaHours = ServerService.GetDeltaFromServerTime(_weather.ServerTime) /
                               SecondsInHour;

            // Example: StartHour 6, Speed 2, 1800 seconds elapsed gives deltaHours 0.5, so the
            // hour becomes 7; 2200 seconds at Speed 40 on StartHour 20 wraps to 20 + 24.44 % 24 =
            // 20.44.
            _hour = (_weather.StartHour + deltaHours * _weather.Speed) % Hours24;
        }

        private void ApplyHourIfNeed()
        {
            // Rotation runs every frame, but lighting and skybox work is throttled to changes of
            // at least 0.01 hour.
            if (Mathf.Abs(_lastHour - _hour) < ApplyTickInHours)
                return;
            
            ApplyHour();
            _lastHour = _hour;
        }

        private void ApplyHour()
        {
            ApplyTransitionIfNeed();
            ChangeNightTimeStateIfNeed();
        }

        private void ChangeAngles()
        {
            // Hour 8 gives 0°, hour 14 gives 90°, hour 20 gives 180°; the moon stays half a turn
            // opposite.
            float sunHourFactor = (_hour - UpHour) * 360 / Hours24;
            float moonHourFactor = 180f + sunHourFactor;

            _transformSun.localEulerAngles = sunHourFactor * Vector3.right;
            _transformMoon.localEulerAngles = moonHourFactor * Vector3.right;
        }

        private void ApplyTransitionIfNeed()
        {
            if (DayNightPerformer.IsTransitionTime(_hour))
            {
                ApplyTransition();
            }
        }

        private void ApplyTransition()
        {
            var factor = GetTransitionDayFactor(_hour);
            
            _lightSun.intensity = _intensitySun * factor;
            // Material.Lerp writes the blended properties into the current skybox material itself.
            RenderSettings.skybox.Lerp(_materialSkyNight, _materialSkyDay, factor);
            DynamicGI.UpdateEnvironment();
        }

        private void ChangeNightTimeStateIfNeed()
        {
            bool isNightTime = DayNightPerformer.IsNightTime(_hour);

            if (isNightTime != _isNightTime)
            {
                _gameObjectStars.SetActive(isNightTime);
                _lightSun.enabled = !isNightTime;
                _lightMoon.enabled = isNightTime;
                _isNightTime = isNightTime;
                
                RenderSettings.sun = _isNightTime ? _lightMoon : _lightSun;
                // Snaps the skybox fully to night or day after a boundary, whatever the last
                // transition factor was.
                RenderSettings.skybox.Lerp(_materialSkyNight, _materialSkyDay, _isNightTime ? 0 : 1);
                DynamicGI.UpdateEnvironment();
            }
        }

        private static bool IsNightTime(float hour)
        {
            // Exactly 8 and exactly 20 count as day, so at hour 8 the sun is on with transition
            // factor 0.
            return hour < UpHour || hour > DownHour;
        }

        private static bool IsTransitionTime(float hour)
        {
            // Two one-hour windows, 8 to 9 and 19 to 20, both ends inclusive.
            return hour >= UpHour && hour <= UpHour + Transition ||
                   hour >= DownHour - Transition && hour <= DownHour;
        }

        private static float GetTransitionDayFactor(float hour)
        {
            // Rises from 0 to 1 in the morning window and falls back in the evening: hour 8.5
            // gives 0.5, hour 19.25 gives 0.75, hour 20 gives 0.
            return (hour <= UpHour + Transition ? hour - UpHour : DownHour - hour) / Transition;
        }
    }
}
