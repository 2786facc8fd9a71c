/*
 * One selectable avatar tile in the dressing room. Set stores the item, the shared large preview
 * image and a selection callback, then loads the item's sprite asynchronously. When the tile's
 * toggle turns on, it copies its sprite into the preview and reports the item. Disabling clears
 * both images and releases the loaded asset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Services.Content.Model.Data;
using PrinoNo.AddressablesLib.Utils;

namespace CyveVik.App.Screens.Preparing.DressingRoom.Components
{
    public class AvatarItem : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Toggle _toggle;

        private Action<CharacterAssetsObject.Item> _onSelectedHandler;
        private Image _imageChoice;

        public CharacterAssetsObject.Item Avatar { get; private set; }

        public void Set(CharacterAssetsObject.Item avatar, Image imageChoice, Action<CharacterAssetsObject.Item> onSelectedHandler)
        {
            Avatar = avatar;
            _imageChoice = imageChoice;
            _onSelectedHandler = onSelectedHandler;

            AddressablesUtil.LoadAssetAsync<Sprite>(Avatar._spriteReference, gameObject, SetSprite);
        }

        public void SetSelected(bool isSelected)
        {
            // The toggle fires the Awake listener only when its value changes. Turning it on
            // updates the preview and calls the selection handler.
            _toggle.isOn = isSelected;
        }

        private void Awake()
        {
            _toggle.onValueChanged.AddListener(value =>
            {
                if(value)
                {
                    // This depends on Set having run; until the sprite loads, it copies whatever
                    // the image holds.
                    _imageChoice.sprite = _image.sprite;
                    _onSelectedHandler?.Invoke(Avatar);
                }
            });
        }

        private void OnDisable()
        {
            _image.sprite = null;
            _imageChoice.sprite = null;
            Avatar._spriteReference.ReleaseAsset();
        }

        private void SetSprite(Sprite sprite)
        {
            _image.sprite = sprite;
            // This covers a toggle that was turned on before the sprite finished loading, so the
            // preview still gets the sprite.
            if(_toggle.isOn)
            {
                _imageChoice.sprite = sprite;
            }
        }
    }
}
