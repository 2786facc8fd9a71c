/*
 * An activity entity that also describes its scoreboard. This covers teams, score and row counts,
 * the ScoreKinds and Visual2ScoreMultipliers lists, the team player roles and a reset flag.
 */
using System.Collections.Generic;
using CyveVik.Activities.Model.Enumerations;

namespace CyveVik.Activities.Model.Interfaces
{
    public interface IActivityEntityWithScoreboard : IActivityEntity
    {
        bool UseTeams { get; }
        int NumScores { get; }
        int NumRowsToShow { get; }
        IList<ScoreKind> ScoreKinds { get; }
        IList<int> Visual2ScoreMultipliers { get; }
        IEnumerable<int> TeamsPlayerRoles { get; }
        bool ToResetStoryboard { get; }
    }
}
