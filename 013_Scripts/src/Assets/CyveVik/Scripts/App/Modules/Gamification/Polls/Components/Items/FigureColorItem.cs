/*
 * Shows one team's figure: the sprite tinted with its colour, and the team name passed to the
 * localizer as an id.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.FigureColor
{
    public class FigureColorItem : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private TextMeshProLocalizer _textName;

        public void Set(Sprite sprite, Color color, string teamName)
        {
            _image.sprite = sprite;
            _image.color = color;
            // Forces simple drawing with preserved aspect, so differently shaped sprites aren't
            // stretched.
            _image.type = Image.Type.Simple;
            _image.preserveAspect = true;
            _textName.ChangeId(teamName);
        }
    }
}
