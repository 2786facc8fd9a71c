/*
 * Sends weather settings to the server. On click it stamps the shared WeatherData with the current
 * server time, reads the start hour and speed from their input fields, switches to the sending
 * state and forces a send whose callback sets the sent state.
 */
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.App.Screens.Game.Admin.Components;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.EnumLib.Model;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Game.Admin.Subviews
{
    public class WeatherSubview : BaseAdminSubview
    {
        [SerializeField] private InputField _inputFieldStartHour = default;
        [SerializeField] private InputField _inputFieldSpeed = default;
        [SerializeField] private Button _buttonSend = default;

        protected override void Awake()
        {
            base.Awake();
            _buttonSend.onClick.AddListener(SendClickHandler);
        }

        private void SendClickHandler()
        {
            var weatherData = SharedModel.GetOrInitServer<WeatherData>(Core.Constants.DataIds.Weather);
            weatherData.ServerTime = ServerService.GetServerTime();
            // float.Parse uses the current culture and throws on empty or non-numeric text. The
            // exception leaves the handler before SetStateAsSending, so nothing is sent.
            weatherData.StartHour = float.Parse(_inputFieldStartHour.text);
            weatherData.Speed = float.Parse(_inputFieldSpeed.text);
            SetStateAsSending();
            CommunicationSystem.SendServerShared<WeatherData>(weatherData, SetStateAsSent, forceSend: true);
        }
    }
}
