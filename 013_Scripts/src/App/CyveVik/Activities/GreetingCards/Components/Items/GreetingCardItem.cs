/*
 * Greeting card view with two text lines and a fixed texture size that is used when the card is
 * recorded to an image.
 */
using TMPro;
using UnityEngine;

namespace CyveVik.Activities.Modules.GreetingCards.Components.Items
{
    public class GreetingCardItem : MonoBehaviour
    {
        [SerializeField]
        private Vector2Int _recordTextureSize;
        [SerializeField]
        private TextMeshProUGUI _textFirst;
        [SerializeField]
        private TextMeshProUGUI _textSecond;

        public Vector2Int GetTextureSizeForRecord()
        {
            return _recordTextureSize;
        }
        
        public void SetTexts(string textFirst, string textSecond)
        {
            SetFirstText(textFirst);
            SetSecondText(textSecond);
        }
        
        public void SetFirstText(string text)
        {
            _textFirst.text = text;
        }
        
        public void SetSecondText(string text)
        {
            _textSecond.text = text;
        }

        /// <summary>
        /// Scales uniformly by the smaller parent-to-self ratio so that the whole card fits; a
        /// 400x200 card in a 200x200 parent gets scale 0.5. Both transforms must be RectTransforms,
        /// or the casts throw. Rect sizes ignore the card's own localScale, so repeated calls give
        /// the same result.
        /// </summary>
        public void FitInParentByScale()
        {
            var selfRect = (RectTransform) transform;
            var parentRect = (RectTransform) selfRect.parent;
                
            var selfSize = selfRect.rect;
            var parentSize = parentRect.rect;

            var wScale = parentSize.width / selfSize.width;
            var hScale = parentSize.height / selfSize.height;
            var minScale = Mathf.Min(wScale, hScale);
                
            selfRect.localScale = minScale * Vector3.one;
        }
    }
}
