/*
 * Shows one picture question in which the chosen picture reveals its own result text, with no
 * scoring or sending. StartWith fills the question, clears the result, hides Ok and activates the
 * popup. Activation makes OnEnable build one pooled item per picture. Picking one locks the others
 * and shows Ok, which hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Modules.Polls.Components.Items.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using PrinoNo.CoreLib.Patterns.Pool;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public class PicturesPollPopupSubview : BasePopupSubview
    {
        [SerializeField] private Transform _transformItemsContainer;
        [SerializeField] private TextMeshProLocalizer _textQuestion;
        [SerializeField] private TextMeshProLocalizer _textResult;
        [SerializeField] private Button _buttonOk;
        [SerializeField] private PictureAnswerItem _itemPrefab;

        private readonly Pool<PictureAnswerItem> _pool = new Pool<PictureAnswerItem>();
        
        private readonly System.Collections.Generic.List<PictureAnswerItem> _items = new System.Collections.Generic.List<PictureAnswerItem>();

        private PicturesPollData _data;
    
        public void StartWith(PicturesPollData data)
        {
            _data = data;
        
            _buttonOk.gameObject.SetActive(false);
            _textQuestion.ChangeId(_data._question);
            _textResult.ResetText();
        
            // If the popup is already active, SetActive(true) does not raise OnEnable, so the
            // items are not rebuilt for new data.
            gameObject.SetActive(true);
        }

        protected override void Awake()
        {
            _pool.Init(_itemPrefab, _transformItemsContainer);
            _buttonOk.onClick.AddListener(Hide);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RecreateItems();
        }

        /// <summary>
        /// Left empty so the base per-frame logic never runs for this popup.
        /// </summary>
        protected override void Update()
        {
        }

        private void RecreateItems()
        {
            _items.DeactivateAndClear(_pool);
            
            for (int i = 0; i < _data._pictureAnswers.Count; i++)
            {
                AddItem(_data._pictureAnswers[i], i);
            }
        }

        private void AddItem(PicturesPollData.PictureAnswer pictureAnswer, int index)
        {
            PictureAnswerItem item = _pool.CreateOrActivate();

            // Reused pool items are moved to the end so their order matches the answer list.
            item.transform.SetAsLastSibling();
            item.Set(pictureAnswer._sprite, Color.white, index, AnswerSelectedHandler);

            _items.Add(item);
        }

        private void AnswerSelectedHandler(int index)
        {
            // Every item except the chosen one stops taking input, so no other pick can replace
            // the shown result.
            _items.FindAll(i => i.Index != index).ForEach(i => i.TurnOffInteract());
            _textResult.ChangeId(_data._pictureAnswers[index]._result);
        
            _buttonOk.gameObject.SetActive(true);
        }
    }
}
