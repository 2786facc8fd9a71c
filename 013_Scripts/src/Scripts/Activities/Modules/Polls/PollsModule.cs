/*
 * Static hub that routes poll start requests to whatever views subscribe to its events. Pictures,
 * matrix, final and theme requests are raised at once. Diagram and table polls are raised at once
 * only when they are not for a team; team versions, like every figure-color poll, are held in
 * static fields until the matching StartTeam method replays them. Each held value is replaced by
 * the next one of its kind and is never cleared, so a StartTeam call can raise the same data more
 * than once.
 */
using System;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;

namespace CyveVik.Activities.Modules.Polls
{
    public class PollsModule : BaseActivitiesModule<PollsModule>
    {
        public static event Action<PicturesPollData> OnStartPicturesPoll = _ => { };
        public static event Action<MatrixQuestionsPollData> OnStartMatrixPoll = _ => { };
        public static event Action<QuestionsPollData> OnStartDiagramPoll = _ => { };
        public static event Action<QuestionsPollData> OnStartFinalPoll = _ => { };
        public static event Action<QuestionsPollData> OnStartTablePoll = _ => { };
        public static event Action<FigureColorPollData> OnStartFigureColorPoll = _ => { };
        public static event Action<ThemeData> OnStartTheme = _ => { };
        
        /// <summary>
        /// Latest team diagram poll; stays null until HandleDiagramPollStarted receives one with
        /// IsForTeam set.
        /// </summary>
        private static QuestionsPollData _lastDiagramPollData;
        private static QuestionsPollData _lastTablePollData;
        private static FigureColorPollData _lastFigureColorPollData;
        
        public static void StartPicturesPoll(PicturesPollData data)
        {
            OnStartPicturesPoll?.Invoke(data);
        }

        public static void StartMatrixPoll(MatrixQuestionsPollData data)
        {
            OnStartMatrixPoll?.Invoke(data);
        }

        public static void StartFinalPoll(QuestionsPollData data)
        {
            OnStartFinalPoll?.Invoke(data);
        }

        public static void HandleDiagramPollStarted(QuestionsPollData data)
        {
            // Team polls wait for StartTeamDiagramPoll; non-team polls open immediately.
            if (data.IsForTeam)
            {
                _lastDiagramPollData = data;
            }
            else
            {
                OnStartDiagramPoll?.Invoke(data);
            }
        }
        
        public static void HandleTablePollStarted(QuestionsPollData data)
        {
            if (data.IsForTeam)
            {
                _lastTablePollData = data;
            }
            else
            {
                OnStartTablePoll?.Invoke(data);
            }
        }

        /// <summary>
        /// Figure-color polls are only stored here and never raised directly;
        /// StartTeamFigureColorPoll raises them.
        /// </summary>
        public static void HandleFigureColorStarted(FigureColorPollData data)
        {
            _lastFigureColorPollData = data;
        }
        
        public static void StartTeamDiagramPoll()
        {
            // Does nothing until a team diagram poll has arrived.
            if (_lastDiagramPollData != null)
            {
                OnStartDiagramPoll?.Invoke(_lastDiagramPollData);
            }
        }
        
        public static void StartTeamTablePoll()
        {
            if (_lastTablePollData != null)
            {
                OnStartTablePoll?.Invoke(_lastTablePollData);
            }
        }
        
        public static void StartTeamFigureColorPoll()
        {
            if (_lastFigureColorPollData != null)
            {
                OnStartFigureColorPoll?.Invoke(_lastFigureColorPollData);
            }
        }

        public static void StartTheme(ThemeData data)
        {
            OnStartTheme?.Invoke(data);
        }
    }
}
