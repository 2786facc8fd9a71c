/*
 * Builds one editor row for each video stream enum value except index 0, and sends the rows'
 * streams to the server as shared data. On send, the shared list is emptied and refilled from
 * every row whose GetVideoStream(false) returns a stream. Rows that return null are left out. The
 * subview then switches to the sending state until the forced send's callback sets the sent state.
 */
using System.Collections.Generic;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.App.Modules.World.Model.EnumAttributes;
using CyveVik.App.Screens.Game.Admin.Components;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.EnumLib.Model;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Game.Admin.Subviews
{
    public class VideoStreamsSubview : BaseAdminSubview
    {
        [SerializeField] private Button _buttonSend = default;
        [SerializeField] private Transform _transformItemsContainer = default;
        [SerializeField] private VideoStreamItem _videoStreamItemPrefab = default;
        
        private readonly List<VideoStreamItem> _videoStreamItems = new List<VideoStreamItem>();

        protected override void Awake()
        {
            base.Awake();
            _buttonSend.onClick.AddListener(SendClickHandler);
            InitItems();
        }

        private void InitItems()
        {
            var streamsCount = EnumModel.GetEnumCount<VideoStreamEnumAttribute>();

            // Index 0 is skipped, and each row is given its enum index i together with that
            // index's name.
            for (var i = 1; i < streamsCount; i++)
            {
                var videoStreamName = EnumModel.GetEnumName<VideoStreamEnumAttribute>(i);
                var item = Instantiate(_videoStreamItemPrefab, _transformItemsContainer);
                item.Init(i, videoStreamName);
                _videoStreamItems.Add(item);
            }
        }

        private void SendClickHandler()
        {
            var videoStreamsData = SharedModel.GetOrInitServer<VideoStreamsData>(Core.Constants.DataIds.VideoStreams);
            var videoStreams = videoStreamsData.VideoStreams;
            // Clearing first means the sent list holds only what the rows give now, not streams
            // left over from an earlier send.
            videoStreams.Clear();

            _videoStreamItems.ForEach(i =>
            {
                var stream = i.GetVideoStream(false);

                if (stream != null)
                {
                    videoStreams.Add(stream);
                }
            });
            
            SetStateAsSending();
            CommunicationSystem.SendServerShared<VideoStreamsData>(videoStreamsData, SetStateAsSent, forceSend: true);
        }
    }
}
