/*
 * Greeting card view with two text fields and a configured texture size, read when the card is
 * recorded to an image. Texts can be set together or one at a time, and FitInParentByScale scales
 * the card uniformly so it fits inside its parent.
 */
using UnityEngine;
using TMPro;

namespace CyveVik.Gamification.Modules.GreetingCards.Components.Items
{
    //--------------------------------------------------------------------------------------------------------------
    public class GreetingCardItem : MonoBehaviour
    {
        //--------------------------------------------      
        [SerializeField] private Vector2Int _recordTextureSize = default;
        [SerializeField] private TextMeshProUGUI _textFirst = default, _textSecond = default;

        //--------------------------------------------
        public Vector2Int GetTextureSizeForRecord() => _recordTextureSize;

        //--------------------------------------------
        public void SetTexts(string textFirst, string textSecond)
        {
            SetFirstText(textFirst);
            SetSecondText(textSecond);
        }

        //--------------------------------------------
        public void SetFirstText(string text) => _textFirst.text = text;
        public void SetSecondText(string text) => _textSecond.text = text;
        //--------------------------------------------
        public void FitInParentByScale()
        {
            // Both casts throw InvalidCastException unless the card and its parent are
            // RectTransforms, that is, the card sits in UI.
            RectTransform rectTransform = (RectTransform)this.transform;
            RectTransform parentRectTransform = (RectTransform)transform.parent;
            Rect itemRect = rectTransform.rect;
            Rect parentRect = parentRectTransform.rect;

            // Rect sizes are not affected by localScale, so repeated calls give the same result.
            // Example: parent 800x600 and item 400x400 give ratios 2 and 1.5, and the smaller,
            // 1.5, keeps the whole card visible.
            float widthFitScale = parentRect.width / itemRect.width;
            float heightFitScale = parentRect.height / itemRect.height;
            float finalScale = Mathf.Min(widthFitScale, heightFitScale); 

            rectTransform.localScale = finalScale * Vector3.one;
        }
    }
}
