/*
 * Builds the color picker UI: one button per haircut color plus two shade sliders. Each edit
 * writes into the CustomizationData object passed to InitColors and then raises
 * OnAvatarDataChanged. That object is shared by reference with the caller, so the caller sees the
 * new values without anything being returned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Modules.CharactersCustomization.Models;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;

namespace CyveVik.App.Screens.Preparing.DressingRoom
{
    public class CharacterColorsSelection : MonoBehaviour
    {
        [SerializeField]
        private Transform _haircatColorsParent;

        [SerializeField]
        private GameObject _haircatColorPrefab;

        [SerializeField]
        private Slider _sliderHaircutColorShade;

        [SerializeField]
        private Slider _sliderBodyColorShade;

        private CustomizationData _customizationData;

        private bool wasInited;

        public event Action OnAvatarDataChanged = () => { };

        public void InitColors(CustomizationData avatarData)
        {
            // Prevents building the buttons and adding the slider listeners a second time when the
            // screen is shown again.
            if (wasInited)
                return;

            _customizationData = avatarData;

            CharacterColorData colorData = CustomizedCharactersModel.CharacterColorData;
            _haircatColorPrefab.SetActive(false);
            for (int i = 0; i < colorData.GetHaircutsColorsCount(); i++)
            {
                GameObject instance = Instantiate(_haircatColorPrefab, _haircatColorsParent, false);
                instance.SetActive(true);
                // Each swatch shows its color pair at the midpoint, value 0.5.
                instance.GetComponent<Image>().color = colorData.GetHaircutsColor(i, .5f);
                // Copies the loop variable so each listener keeps its own index instead of sharing
                // i.
                int closureIndex = i;
                instance.GetComponent<Button>().onClick.AddListener(() => OnHaircutButtonClick(closureIndex));
            }

            // Runs the handler once with the stored gradation before listening for slider changes,
            // so OnAvatarDataChanged also fires here.
            OnBodyColorValueChanged(_customizationData.BodyColorGradation);
            _sliderBodyColorShade.onValueChanged.AddListener(OnBodyColorValueChanged);

            OnHirecutSliderValueChanged(_customizationData.HaircutColorGradation);
            _sliderHaircutColorShade.onValueChanged.AddListener(OnHirecutSliderValueChanged);

            wasInited = true;
        }

        private void OnHaircutButtonClick(int index)
        {
            _customizationData.HaircutColorIndex = index;
            OnAvatarDataChanged?.Invoke();
        }

        private void OnHirecutSliderValueChanged(float value)
        {
            // Truncates the slider value, so 2.7 becomes gradation 2.
            _customizationData.HaircutColorGradation = (int)value;
            OnAvatarDataChanged?.Invoke();
        }

        private void OnBodyColorValueChanged(float value)
        {
            _customizationData.BodyColorGradation = (int)value;
            OnAvatarDataChanged?.Invoke();
        }
    }
}
