/*
 * Scene singleton that links the greeting-card UI to the chat service. To send, a player button
 * calls StartPreparingCardFor, whose static event opens the editor. The editor's SendCard packs
 * the card index, both texts and the sender's badge name into GreetingCardData and sends it as a
 * hidden private chat message. To receive, while enabled the module handles incoming
 * GreetingCardData, ignores the current user's own cards and asks for confirmation. If the user
 * confirms, it renders the card on the visualizer, records it as a photo and saves it. Static
 * members reach the serialized prefab list through the LatentMonoSingleton instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Models.Cameras;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Services.Chat;
using CyveVik.Gamification.Modules.GreetingCards.Components;
using CyveVik.Gamification.Modules.GreetingCards.Components.Items;
using CyveVik.Gamification.Modules.GreetingCards.Model.Data;
using PrinoNo.CoreLib.Patterns.Singleton;
using CyveVik.App.Constants;
using CyveVik.Core.Modules.Localization;

namespace CyveVik.Gamification.Modules.GreetingCards
{
    //--------------------------------------------------------------------------------------------------------------
    public class GreetingCardsModule : BaseGamificationModule<GreetingCardsModule>
    {
        //--------------------------------------------
        public static event Action<int> OnStartPreparingCard = (userId) => { }; 

        [SerializeField] private Canvas _canvasGreetingCard = default;
        [SerializeField] private GreetingCardsVisualizer _greetingCardsVisualizer = default;
        [SerializeField] private List<GreetingCardItem> _greetingCardItemPrefabs = default;
        /// <summary>
        /// This count sets both the editor's random starting card and its Prev/Next limits.
        /// </summary>
        public static int GreetingCardsCount => LatentMonoSingleton<GreetingCardsModule>.Instance._greetingCardItemPrefabs.Count;

        //--------------------------------------------
        public static GreetingCardItem GetCardPrefab(int index) => LatentMonoSingleton<GreetingCardsModule>.Instance._greetingCardItemPrefabs[index % GreetingCardsCount];
        public static void StartPreparingCardFor(int userId) => OnStartPreparingCard.Invoke(userId); 
        public static void SendCard(int cardIndex, string firstText, string secondText, int userId)
        {
            SendCardByChatTo(userId, cardIndex, firstText, secondText);
            Message.ShowWith("GreetingCardSent", "Cool");
        }

        //--------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();
            AddHandlers();
        }
        //--------------------------------------------
        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveHandlers();
        }
        //--------------------------------------------
        private void AddHandlers()
        {
            ChatService.DataEvents.AddHandler<GreetingCardData>(GreetingCardDataHandler);
        }
        //--------------------------------------------
        private void RemoveHandlers()
        {
            ChatService.DataEvents.RemoveHandler<GreetingCardData>(GreetingCardDataHandler);
        }
        //--------------------------------------------
        private void GreetingCardDataHandler(GreetingCardData data)
        {
            // Cards from the current user are dropped, so only recipients get the save prompt.
            if (UsersModel.IsSenderCurrentUser(data))
            {
                return;
            }

            // Nothing is saved unless the user confirms; the sender's name goes to the prompt as
            // its extra argument.
            Confirm.ShowWith("YouReceivedGreetingCard", () => SaveCard(data.CardIndex, data.FirstText, data.SecondText), data.SenderName); 
        }
        //--------------------------------------------
        private void SaveCard(int cardIndex, string firstText, string secondText)
        {
            // The output size comes from the prefab chosen after index wrapping, so each card
            // design sets its own recorded resolution.
            Vector2Int renderTextureSize = GetCardPrefab(cardIndex).GetTextureSizeForRecord();
            // The card is placed before recording starts so the captured canvas contains it.
            // Saving and the message run only in the completion callback, after the photo has been
            // recorded.
            _greetingCardsVisualizer.Set(cardIndex, firstText, secondText);
            PhotoRecordingModule.RecordPhoto(CamerasModel.RecordUiCamera, _canvasGreetingCard, renderTextureSize,
                () => {
                    PhotoRecordingModule.SaveRecordedPhoto(Paths.CyveVikGreetingCardsPath);
                    Message.ShowWith(LocalizationIds.GreetingCardSaved, "Cool");
                });
        }
        //--------------------------------------------
        private static void SendCardByChatTo(int userId, int cardIndex, string firstText, string secondText)
        {
            GreetingCardData greetingCardData = new GreetingCardData
            {
                CardIndex = cardIndex,
                FirstText = firstText,
                SecondText = secondText,
                SenderName = UsersModel.CurrentBadge.Name,
            };
            ChatService.SendHiddenPrivate(userId, greetingCardData, true, true);
        }
    }
}
