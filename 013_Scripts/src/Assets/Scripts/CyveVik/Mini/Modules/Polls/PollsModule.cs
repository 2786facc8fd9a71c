/*
 * Acts as a static hub that turns incoming poll and theme data into events for any subscribed
 * views. Pictures, matrix, final and theme data are raised at once. Diagram and table polls marked
 * for a team are only stored, as is every figure-color poll, with one slot per kind. A later call
 * to the matching StartTeam method then replays the stored poll. A newer poll of the same kind
 * overwrites the slot, and replay does not clear it, so repeated StartTeam calls raise the same
 * data again.
 */
using System;
using CyveVik.Gamification.Common;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;

namespace CyveVik.Gamification.Modules.Polls
{
    public class PollsModule : BaseGamificationModule<PollsModule>
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does nothing.
        /// </summary>
        public static event Action<PicturesPollData> OnStartPicturesPoll = data => { };
        public static event Action<MatrixQuestionsPollData> OnStartMatrixPoll = data => { };
        public static event Action<QuestionsPollData> OnStartDiagramPoll = data => { };
        public static event Action<QuestionsPollData> OnStartFinalPoll = data => { };
        public static event Action<QuestionsPollData> OnStartTablePoll = data => { };
        public static event Action<FigureColorPollData> OnStartFigureColorPoll = data => { };
        public static event Action<ThemeData> OnStartTheme = data => { };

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
            if (data.IsForTeam)
            {
                _lastDiagramPollData = data;
                return;
            }
            OnStartDiagramPoll?.Invoke(data);
        }

        public static void HandleTablePollStarted(QuestionsPollData data)
        {
            if (data.IsForTeam)
            {
                _lastTablePollData = data;
                return;
            }
            OnStartTablePoll?.Invoke(data);
        }

        /// <summary>
        /// Never raises an event itself; a figure-color poll reaches views only through
        /// StartTeamFigureColorPoll.
        /// </summary>
        public static void HandleFigureColorStarted(FigureColorPollData data)
        {
            _lastFigureColorPollData = data;
        }

        public static void StartTeamDiagramPoll()
        {
            // Does nothing until HandleDiagramPollStarted has stored a team diagram poll.
            if (_lastDiagramPollData != null) OnStartDiagramPoll?.Invoke(_lastDiagramPollData);
        }

        public static void StartTeamTablePoll()
        {
            if (_lastTablePollData != null) OnStartTablePoll?.Invoke(_lastTablePollData);
        }

        public static void StartTeamFigureColorPoll()
        {
            if (_lastFigureColorPollData != null) OnStartFigureColorPoll?.Invoke(_lastFigureColorPollData);
        }

        public static void StartTheme(ThemeData data)
        {
            OnStartTheme?.Invoke(data);
        }
    }
}
