/*
 * Runs the dressing-room customization screen as a chain of asynchronous callbacks.
 * SetVisible(true) creates the preview space and render texture and waits for the model data. It
 * then starts from the female default data, loads the female preset prefab, places a copy in the
 * preview space, and asks the preview generator for per-item thumbnails. Only after that does it
 * fill the item grid and call Loading.Hide. Each step subscribes to the next event just before
 * triggering it and unsubscribes when the event fires, so each handler runs once per showing. Each
 * stage catches its own exceptions, logs them, hides the screen and calls Loading.Hide. OnDisable
 * tears down the preview space, texture and subscriptions, so the next showing rebuilds them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Modules.CharactersCustomization;
using CyveVik.App.Modules.CharactersCustomization.Components;
using CyveVik.App.Modules.CharactersCustomization.Entities;
using CyveVik.App.Modules.CharactersCustomization.Models;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.App.Screens.Preparing.DressingRoom
{
    public class CustomizationSubscreen : MonoBehaviour
    {
        [SerializeField]
        private RawImage _characterMeshesPreview;

        [SerializeField]
        private CharacterPreviewSpace _prefabCharacterPreviewSpace;

        [SerializeField]
        private CharacterColorsSelection _characterColorsSelection;

        [SerializeField]
        private Button _buttonColors;

        [Header("Previews")]
        [SerializeField]
        private Transform _previewParents;

        [SerializeField]
        private PreviewGenerator _previewGenerator;

        [SerializeField]
        private Button _buttonTors;

        [SerializeField]
        private Button _buttonPants;

        [SerializeField]
        private Button _buttonHaircut;

        [SerializeField]
        private Button _buttonSuit;

        [SerializeField]
        private Button _buttonShoes;

        [SerializeField]
        private GameObject _cellPrefab;

        private CharacterPreviewSpace _characterPreviewSpace;

        private RenderTexture _renderTexture;

        /// <summary>
        /// The part whose items the grid currently lists; both selection and outline logic read it.
        /// </summary>
        private BaseCustomizationEntity.Part _currentPart;

        /// <summary>
        /// Null until model data loads, then set to the shared FemaleDefaultData object, so edits
        /// made here also change that static default.
        /// </summary>
        public CustomizationData CurrentCustomizationData { get; private set; }

        private void Start()
        {
            InitNavigationButtonsHandlers();

            // The cell template stays inactive, and ShowElementsByPart destroys only active
            // children, so inactive ones survive grid rebuilds.
            _cellPrefab.SetActive(false);
        }

        private void OnDisable()
        {
            if (_characterPreviewSpace != null)
            {
                // After Destroy, Unity's overloaded equality makes this field compare equal to
                // null, which lets CreatePreviewSpace build a fresh copy on the next show.
                Destroy(_characterPreviewSpace.gameObject);
            }

            if (_renderTexture != null)
            {
                Destroy(_renderTexture);
            }

            // Removing a handler that was never added does nothing, so these lines work whichever
            // stage the load chain reached.
            CustomizedCharactersModel.OnDataLoaded -= OnCustomizationModelDataLoaded;
            _previewGenerator.OnPreviewsGenerated -= OnPreviewGenerated;
            _characterColorsSelection.OnAvatarDataChanged -= UpdateAvatarData;
        }

        private void InitNavigationButtonsHandlers()
        {
            _buttonTors.onClick.AddListener(() => ShowElementsByPart(BaseCustomizationEntity.Part.Tors));
            _buttonPants.onClick.AddListener(() => ShowElementsByPart(BaseCustomizationEntity.Part.Pants));
            _buttonHaircut.onClick.AddListener(() => ShowElementsByPart(BaseCustomizationEntity.Part.Haircut));
            _buttonSuit.onClick.AddListener(() => ShowElementsByPart(BaseCustomizationEntity.Part.Suit));
            _buttonShoes.onClick.AddListener(() => ShowElementsByPart(BaseCustomizationEntity.Part.Shoes));

            _buttonColors.onClick.AddListener(ShowColorsSelection);
        }

        public void SetVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);
            if (isVisible)
            {
                OnShown();
            }
        }

        private void OnShown()
        {
            try
            {
                CreatePreviewSpace();
                // The handler is subscribed before LoadData because LoadData raises OnDataLoaded
                // synchronously when both data objects are already stored.
                CustomizedCharactersModel.OnDataLoaded += OnCustomizationModelDataLoaded;
                CustomizedCharactersModel.LoadData();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                SetVisible(false);
                Loading.Hide();
            }
        }

        private void OnCustomizationModelDataLoaded()
        {
            try
            {
                // Unsubscribed first so that a later OnDataLoaded from another LoadData call does
                // not rerun this setup.
                CustomizedCharactersModel.OnDataLoaded -= OnCustomizationModelDataLoaded;
                CurrentCustomizationData = CharactersCustomizationModule.FemaleDefaultData;
                // InitColors runs before the subscription, so the events it raises while applying
                // the initial gradations do not reach UpdateAvatarData while no preset copy exists
                // yet.
                _characterColorsSelection.InitColors(CurrentCustomizationData);
                _characterColorsSelection.OnAvatarDataChanged += UpdateAvatarData;

                GeneratePreviews();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                SetVisible(false);
                Loading.Hide();
            }
        }

        private void OnCharacterPresetLoaded(CharacterPresetEntity preset)
        {
            try
            {
                _characterPreviewSpace.InstantiateCharacterPreset(preset);
                // Previews are generated from the copy placed in the preview space, not from the
                // prefab. The handler is attached before the call so that a completion raised
                // during the call is not missed.
                _previewGenerator.OnPreviewsGenerated += OnPreviewGenerated;
                _previewGenerator.GeneratePreviews(_characterPreviewSpace.CurrentPreset);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                SetVisible(false);
                Loading.Hide();
            }
        }

        private void GeneratePreviews()
        {
            try
            {
                // The module caches the prefab statically, so on later showings
                // OnCharacterPresetLoaded runs synchronously inside this call. If loading fails,
                // the callback receives null and instantiating it throws, which that method's
                // catch block handles.
                CharactersCustomizationModule.Instance.GetFemalePresetPrefab(OnCharacterPresetLoaded);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                SetVisible(false);
                Loading.Hide();
            }
        }

        private void OnPreviewGenerated()
        {
            try
            {
                _previewGenerator.OnPreviewsGenerated -= OnPreviewGenerated;

                // Tors is the initial tab; the avatar then receives the full default data, because
                // the preset copy now exists.
                ShowElementsByPart(BaseCustomizationEntity.Part.Tors);

                _characterPreviewSpace.UpdateAvatarData(CurrentCustomizationData);

                UpdateSelectedElementPreview();
                Loading.Hide();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                SetVisible(false);
                Loading.Hide();
            }
        }
        
        private void ShowColorsSelection()
        {
            _previewParents.gameObject.SetActive(false);
            _characterColorsSelection.gameObject.SetActive(true);
        }

        private void ShowElementsByPart(BaseCustomizationEntity.Part part)
        {
            _previewParents.gameObject.SetActive(true);
            _characterColorsSelection.gameObject.SetActive(false);

            _currentPart = part;

            // Destroy is deferred to the end of the frame, so childCount and the indexes stay
            // stable during this loop. Only active children are removed.
            for (int i = 0; i < _previewParents.childCount; i++)
            {
                GameObject instance = _previewParents.GetChild(i).gameObject;
                if (instance.activeSelf)
                {
                    Destroy(instance);
                }
            }

            // Previews maps each customization entity to its thumbnail texture; only entries whose
            // CurrentPart matches the chosen part get a cell.
            foreach (var preview in _previewGenerator.Previews.Where(p => p.Key.CurrentPart == _currentPart))
            {
                CreateCell(preview);
            }

            UpdateSelectedElementPreview();
        }

        private void CreateCell(System.Collections.Generic.KeyValuePair<BaseCustomizationEntity, Texture> preview)
        {
            GameObject instance = Instantiate(_cellPrefab);
            // The cell is named after the item's UniqueId, and UpdateSelectedElementPreview finds
            // the selected cell by comparing against this name.
            instance.name = preview.Key.UniqueId;
            instance.transform.SetParent(_previewParents, false);
            instance.SetActive(true);

            RawImage image = instance.GetComponentInChildren<RawImage>();
            image.texture = preview.Value;
            image.enabled = true;

            Button button = instance.GetComponentInChildren<Button>();
            // The lambda captures this preview's entity, so each cell selects its own item.
            button.onClick.AddListener(() => OnElementSelected(preview.Key));
            button.enabled = true;
        }

        private void UpdateSelectedElementPreview()
        {
            if (CurrentCustomizationData == null)
                return;

            // Stays empty when the id for the part is null or empty; the outlines are then left as
            // they are.
            string filterId = string.Empty;
            switch (_currentPart)
            {
                case BaseCustomizationEntity.Part.Tors:
                    filterId = CurrentCustomizationData.TorsId;
                    break;
                case BaseCustomizationEntity.Part.Pants:
                    filterId = CurrentCustomizationData.PantsId;
                    break;
                case BaseCustomizationEntity.Part.Haircut:
                    filterId = CurrentCustomizationData.HaircutId;
                    break;
                case BaseCustomizationEntity.Part.Suit:
                    filterId = CurrentCustomizationData.SuitId;
                    break;
                case BaseCustomizationEntity.Part.Shoes:
                    filterId = CurrentCustomizationData.ShoesId;
                    break;
            }

            if (!string.IsNullOrEmpty(filterId))
            {
                for (int i = 0; i < _previewParents.childCount; i++)
                {
                    Transform itemTransform = _previewParents.GetChild(i);
                    Transform previewOutline = itemTransform.Find("Outline");
                    // Outlines only the cell whose name equals the selected id; with TorsId
                    // "Blouse01", only the cell named Blouse01 shows it. Each child needs an
                    // "Outline" child, otherwise Find returns null and this throws.
                    previewOutline.gameObject.SetActive(itemTransform.name == filterId);
                    Image outlineImage = previewOutline.GetComponentInChildren<Image>();
                    outlineImage.enabled = true;
                }
            }
        }

        private void OnElementSelected(BaseCustomizationEntity key)
        {
            // UseTorsInsteadSuit records the outfit mode. Picking a top or pants switches to
            // separates, picking a suit switches to the suit, and haircut and shoes leave the mode
            // unchanged.
            switch (_currentPart)
            {
                case BaseCustomizationEntity.Part.Tors:
                    CurrentCustomizationData.TorsId = key.UniqueId;
                    CurrentCustomizationData.UseTorsInsteadSuit = true;
                    break;
                case BaseCustomizationEntity.Part.Pants:
                    CurrentCustomizationData.PantsId = key.UniqueId;
                    if (!CurrentCustomizationData.UseTorsInsteadSuit)
                    {
                        CurrentCustomizationData.UseTorsInsteadSuit = true;
                    }
                    break;
                case BaseCustomizationEntity.Part.Haircut:
                    CurrentCustomizationData.HaircutId = key.UniqueId;
                    break;
                case BaseCustomizationEntity.Part.Suit:
                    CurrentCustomizationData.SuitId = key.UniqueId;
                    CurrentCustomizationData.UseTorsInsteadSuit = false;
                    break;
                case BaseCustomizationEntity.Part.Shoes:
                    CurrentCustomizationData.ShoesId = key.UniqueId;
                    break;
            }

            UpdateSelectedElementPreview();
            UpdateAvatarData();
        }

        private void UpdateAvatarData()
        {
            _characterPreviewSpace.UpdateAvatarData(CurrentCustomizationData);
        }

        private void CreatePreviewSpace()
        {
            if (_characterPreviewSpace == null)
            {
                _characterPreviewSpace = Instantiate(_prefabCharacterPreviewSpace);
            }
            if (_renderTexture == null)
            {
                // Sized to the current screen with a 24-bit depth buffer. The preview image's
                // aspect ratio is matched to it, so 1920 by 1080 gives about 1.78.
                _renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
                _characterMeshesPreview.GetComponent<AspectRatioFitter>().aspectRatio = (float)Screen.width / Screen.height;
            }

            _characterPreviewSpace.SetCameraRenderTexture(_renderTexture);
            _characterMeshesPreview.texture = _renderTexture;
        }
    }
}
