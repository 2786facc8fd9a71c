/*
 * Base component for one selectable clothing or body part: it holds the part's per-LOD meshes,
 * extra objects and preview settings. SetActive shows or hides all of them and reapplies the
 * optional custom color. CopyActiveObjects clones the part into lists indexed by LOD level, for
 * building a standalone character.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyveVik.App.Modules.CharactersCustomization.Entities
{
    public class BaseCustomizationEntity : MonoBehaviour
    {
        /// <summary>
        /// Extra objects are sorted into LOD levels by this suffix plus the level number, compared
        /// in lower case, so Hat_LOD1 goes to level 1.
        /// </summary>
        private const string LodLevelPosfixWithoutNumber = "_lod";
        public enum Part { Tors, Pants, Haircut, Belly, Suit, Shoes }

        private const string ColorPropertyName = "_BaseColor";

        [SerializeField] Part _currentPart;
        [SerializeField] string _uniqueId;
        [Space]
        [SerializeField] private GameObject[] _lodObjects = new GameObject[0];
        [SerializeField] private GameObject[] _additionalObjects = new GameObject[0];
        [Header("Preview")]
        [SerializeField] GameObject[] _objectsForPreview = new GameObject[0];
        [SerializeField] float _viewportScale = 1;
        [SerializeField] bool _disableBelly;
        [SerializeField] bool _useColor;
        [SerializeField] Color _customColor;
        [Header("Only for suits and pants")]
        [SerializeField] ShoesCustomizationEntity.Type _legsType;
        [SerializeField] Vector3 _additionalCameraRotationForPreview;
        [SerializeField] Vector3 _previewOffset;
        [SerializeField] bool _previewEnableAnimator;

        public Part CurrentPart => _currentPart;
        public string UniqueId => _uniqueId;
        public virtual IReadOnlyList<GameObject> LodObjects => _lodObjects;
        public IReadOnlyList<GameObject> AdditionalObjects => _additionalObjects;
        public bool DisableBelly => _disableBelly;
        public ShoesCustomizationEntity.Type LegsType => _legsType;
        public IReadOnlyList<GameObject> ObjectsForPreview => _objectsForPreview;
        public Vector3 AdditionalCameraRotationForPreview => _additionalCameraRotationForPreview;
        public float ViewportScale => _viewportScale;
        public Vector3 PreviewOffset => _previewOffset;
        public bool PreviewEnableAnimator => _previewEnableAnimator;

        protected virtual void Awake()
        {
            // Falls back to the GameObject name so the part still has an id.
            if (string.IsNullOrEmpty(UniqueId))
            {
                Debug.LogError("UniqueId is empty. Will be used game object name (" + name + ").");
                _uniqueId = name;
            }
        }

        public virtual void SetActive(bool isActive)
        {
            foreach (var gameObject in _additionalObjects)
            {
                gameObject.SetActive(isActive);
            }

            foreach (var lodObject in _lodObjects)
            {
                lodObject.SetActive(isActive);
            }

            // Runs when showing and when hiding, so the custom color is reapplied on every state
            // change.
            UpdateColor();
        }

        public virtual void UpdateColor()
        {
            if (_useColor)
                UpdadeColor(_customColor);
        }

        public virtual void UpdadeColor(Color color)
        {
            foreach (var lodObject in _lodObjects)
                lodObject.GetComponent<Renderer>().material.SetColor(ColorPropertyName, color);
        }

        /// <summary>
        /// Copies every LOD object whatever its active state. The result index equals the LOD
        /// level, and each list starts with that level's mesh clone.
        /// </summary>
        public virtual IReadOnlyList<IReadOnlyList<GameObject>> CopyActiveObjects(IReadOnlyList<GameObject> exclude)
        {
            List<List<GameObject>> result = new List<List<GameObject>>();
            foreach (var lodObject in LodObjects)
            {
                List<GameObject> lodObjects = new List<GameObject>();
                GameObject instantiated = Instantiate(lodObject);
                // Instantiate appends (Clone) to names, so the original name is restored here; the
                // additional clones keep the suffix.
                instantiated.name = lodObject.name;
                if (_useColor)
                    instantiated.GetComponentInChildren<Renderer>().material = new Material(lodObject.GetComponentInChildren<Renderer>().material);
                lodObjects.Add(instantiated);
                result.Add(lodObjects);
            }

            for (int lodLevel = 0; lodLevel < LodObjects.Count; lodLevel++)
            {
                // exclude must not be null; objects listed in it are skipped even when their
                // suffix matches.
                result[lodLevel].AddRange(AdditionalObjects.Where((o) => o.name.ToLower().EndsWith(LodLevelPosfixWithoutNumber + lodLevel) && !exclude.Contains(o)).Select((o) => Instantiate(o)).ToList());
            }

            return result;
        }
    }
}
