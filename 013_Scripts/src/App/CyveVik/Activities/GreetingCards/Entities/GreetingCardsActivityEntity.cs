/*
 * Drives the greeting cards activity. While the activity runs, it registers itself as the card
 * provider and handles greeting cards received as hidden chat data. A card from another user
 * brings up a confirmation popup naming the sender. On accept, the card is rebuilt from its index
 * and texts in a dedicated container, rendered through the UI record camera at the card's texture
 * size and saved as a photo, and then a saved message is shown.
 */
using System.Collections.Generic;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Modules.GreetingCards.Components.Items;
using CyveVik.Activities.Modules.GreetingCards.Model;
using CyveVik.Activities.Modules.GreetingCards.Model.Data;
using CyveVik.Activities.Modules.GreetingCards.Model.Interfaces;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Services.Chat;
using UnityEngine;
using AppConstants = CyveVik.App.Constants;

namespace CyveVik.Activities.Modules.GreetingCards.Entities
{
    public class GreetingCardsActivityEntity : ActivityEntityWithoutSettings, IGreetingCardsProvider
    {
        [SerializeField]
        private Canvas _canvasGreetingCard;
        [SerializeField]
        private GreetingCardsContainerItem _greetingCardsContainerItem;
        [SerializeField]
        private List<GreetingCardItem> _greetingCardItemPrefabs;

        int IGreetingCardsProvider.GreetingCardsCount => _greetingCardItemPrefabs.Count;

        GreetingCardItem IGreetingCardsProvider.GetCardPrefab(int index) => GetCardPrefabImpl(index);
        
        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();

            // Nothing in this class unregisters the provider, so the model keeps this entity after
            // the activity finishes.
            GreetingCardsModel.Register(this);
            
            ChatService.DataEvents.AddHandler<GreetingCardData>(GreetingCardDataHandler);
        }

        /// <summary>
        /// Removing the handler stops cards received after the activity from opening popups.
        /// </summary>
        protected override void FinishActivityRunning()
        {
            base.FinishActivityRunning();
            
            ChatService.DataEvents.RemoveHandler<GreetingCardData>(GreetingCardDataHandler);
        }
        
        private void GreetingCardDataHandler(GreetingCardData data)
        {
            // Cards sent by the current user are ignored.
            if (UsersModel.IsSenderCurrentUser(data))
                return;
            
            Confirm.Show("YouReceivedGreetingCard", () =>
            {
                SaveCard(data.CardIndex, data.FirstText, data.SecondText);
            }, data.SenderName);
        }

        private void SaveCard(int cardIndex, string firstText, string secondText)
        {
            var cardPrefab = GetCardPrefabImpl(cardIndex);
            var textureSize = cardPrefab.GetTextureSizeForRecord();
                
            // The card has to sit in the canvas before recording starts, so Set runs first.
            _greetingCardsContainerItem.Set(cardPrefab, firstText, secondText);
            
            // The save and the message wait for the recording callback.
            PhotoRecordingModule.RecordPhoto(CamerasModel.RecordUiCamera, _canvasGreetingCard,textureSize, () =>
            {
                PhotoRecordingModule.SaveRecordedPhoto(Paths.CyveVikGreetingCardsPath);
                Message.Show(AppConstants.LocalizationIds.GreetingCardSaved);
            });
        }
        /// <summary>
        /// Modulo wraps the index: with 4 prefabs, index 5 picks prefab 1. A negative index leaves
        /// a negative remainder, and the list access throws.
        /// </summary>
        private GreetingCardItem GetCardPrefabImpl(int index) => _greetingCardItemPrefabs[index % _greetingCardItemPrefabs.Count];
    }
}
