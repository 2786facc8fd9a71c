/*
 * Runs a two-step team poll where the captain picks a figure and then a color, and every other
 * member's popup follows. StartWith records the player's role and session data, and shows the
 * popup unless this session already answered the same activity start. OnEnable draws step 0. The
 * captain's first pick broadcasts a GoQuestionVolatileData that moves members to step 1, and the
 * second pick broadcasts a FigureColorVolatileData. Captain and members then each store [figure,
 * color] with the activity start id in their session user data and close.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Components.Items.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Activities.Modules.Polls.Model.Data.Volatile;
using CyveVik.App.Screens.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using CyveVik.Libs.SerializationLib.Enumerations;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public class FigureColorPollPopupSubview : BasePopupSubview
    {
        [SerializeField] private Transform _transformItemsContainer;
        [SerializeField] private TextMeshProLocalizer _textQuestion;
        [SerializeField] private PictureAnswerItem _itemPrefab;

        /// <summary>
        /// Localization id shown to non-captains when they tap an answer; only the captain's picks
        /// count.
        /// </summary>
        [SerializeField] private string _aboutCaptain = "Остаточну відповідь надає капітан команди";

        /// <summary>
        /// Step titles: index 0 for the figure step, index 1 for the color step. GoQuestion indexes
        /// this array directly, so every step index it receives must exist here.
        /// </summary>
        [SerializeField] private string[] _questions = new[] {"Оберіть фігуру", "Оберіть кольор"};

        private readonly Pool<PictureAnswerItem> _pool = new Pool<PictureAnswerItem>();

        private readonly List<PictureAnswerItem> _items = new List<PictureAnswerItem>();

        private FigureColorPollData _figureColorPollData;

        /// <summary>
        /// Set in StartWith. It decides whether taps send choices or only show _aboutCaptain, and
        /// whether remote handlers are registered.
        /// </summary>
        private bool _isCaptain;

        private int _currentQuestionIndex;

        private int _figureIndex;

        private int _colorIndex;

        private UniversalSessionUserData _userData;

        public void StartWith(FigureColorPollData data)
        {
            _figureColorPollData = data;

            _isCaptain = UsersModel.HasCurrentPlayerRole(data.PlayerRoleCaptain);

            _userData = UsersModel.CurrentUniversalSession;

            // SendResult writes the poll's ActivityStartId into this same session data, so a
            // session that already answered this activity start stays hidden when StartWith is
            // called again.
            if (_userData.Data.ActivityStartId != data.ActivityStartId)
            {
                gameObject.SetActive(true);
            }
        }

        protected override void Awake()
        {
            _pool.Init(_itemPrefab, _transformItemsContainer);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            AddDataHandlersIfNeed();
            // Every enable restarts at the figure step.
            GoQuestion(0);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveDataHandlersIfNeed();
        }

        /// <summary>
        /// Members run the base per-frame logic; the captain skips it.
        /// </summary>
        protected override void Update()
        {
            if (!_isCaptain)
            {
                base.Update();
            }
        }

        /// <summary>
        /// Only members listen for the captain's broadcasts, since the captain drives the flow
        /// locally. Adding and removing both test _isCaptain, so it must keep its value between
        /// OnEnable and OnDisable or a handler stays registered.
        /// </summary>
        private void AddDataHandlersIfNeed()
        {
            if (!_isCaptain)
            {
                ChatService.DataEvents.AddHandler<FigureColorVolatileData>(FigureColorVolatileHandler);
                ChatService.DataEvents.AddHandler<GoQuestionVolatileData>(GoQuestionVolatileHandler);
            }
        }

        private void RemoveDataHandlersIfNeed()
        {
            if (!_isCaptain)
            {
                ChatService.DataEvents.RemoveHandler<FigureColorVolatileData>(FigureColorVolatileHandler);
                ChatService.DataEvents.RemoveHandler<GoQuestionVolatileData>(GoQuestionVolatileHandler);
            }
        }

        /// <summary>
        /// Rebuilds the items for one step. Pooled items are released, then step 0 shows one item
        /// per sprite tinted white, and any other step shows one sprite-less item per color. With 4
        /// sprites and 6 colors, step 0 shows 4 items and step 1 shows 6, each passing its position
        /// i back to AnswerSelectedHandler.
        /// </summary>
        private void GoQuestion(int questionIndex)
        {
            _currentQuestionIndex = questionIndex;
            _textQuestion.ChangeId(_questions[questionIndex]);
            _items.DeactivateAndClear(_pool);

            List<Sprite> sprites = _figureColorPollData.Sprites;
            List<Color> colors = _figureColorPollData.Colors;

            int count = questionIndex == 0 ? sprites.Count : colors.Count;

            for (int i = 0; i < count; i++)
            {
                PictureAnswerItem item = _pool.CreateOrActivate();

                Sprite sprite = questionIndex == 0 ? sprites[i] : null;
                Color color = questionIndex == 0 ? Color.white : colors[i];

                // Reused pool items keep their old place in the hierarchy; moving each to the end
                // keeps on-screen order equal to i.
                item.transform.SetAsLastSibling();
                item.Set(sprite, color, i, AnswerSelectedHandler);

                _items.Add(item);
            }
        }

        /// <summary>
        /// Step 0 stores the figure, moves members to step 1 and advances locally. Step 1 stores
        /// the color, broadcasts both indexes and finishes.
        /// </summary>
        private void AnswerSelectedHandler(int index)
        {
            if (!_isCaptain)
            {
                Message.Show(_aboutCaptain, "Ok");
                return;
            }

            if (_currentQuestionIndex == 0)
            {
                _figureIndex = index;

                // Members reach the color step through GoQuestionVolatileHandler when this message
                // arrives.
                ChatService.SendHiddenPublic(new GoQuestionVolatileData {QuestionIndex = 1});

                GoQuestion(1);
            }
            else
            {
                _colorIndex = index;

                ChatService.SendHiddenPublic(new FigureColorVolatileData {FigureIndex = _figureIndex, ColorIndex = _colorIndex});
        
                SendAndHide();
            }
        }

        /// <summary>
        /// Member side: takes the captain's final pair as its own and finishes the same way the
        /// captain does.
        /// </summary>
        private void FigureColorVolatileHandler(FigureColorVolatileData data)
        {
            _figureIndex = data.FigureIndex;
            _colorIndex = data.ColorIndex;
            
            SendAndHide();
        }

        private void GoQuestionVolatileHandler(GoQuestionVolatileData data)
        {
            GoQuestion(data.QuestionIndex);
        }

        private void SendAndHide()
        {
            SendResult();
        
            Hide();
        }

        /// <summary>
        /// Stores the pair as IntArray, so figure 2 and color 0 give [2, 0]. It also stamps the
        /// activity start id that StartWith compares against.
        /// </summary>
        private void SendResult()
        {
            _userData.Data.ActivityStartId = _figureColorPollData.ActivityStartId;
            _userData.Data.IntArray = new[] {_figureIndex, _colorIndex};

            CommunicationSystem.SendSessionUser(_userData, VolatileLevel.NearbyRooms);
        }
    }
}
