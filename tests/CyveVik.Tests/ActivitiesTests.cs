using System.Linq;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Data.Scoreboard;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Snowballs.Model.Data;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using Xunit;

namespace CyveVik.Tests
{
    public class ActivitiesTests
    {
        // The client in an event, every activity asleep.
        private static Launching Start()
        {
            var play = new Launching().Play(@"wait 1
                click LaunchingApp/SelectLanguageScreen/_buttonNext
                click LaunchingApp/WelcomeScreen/_buttonAsGuest
                wait 0.5
                click LaunchingApp/EventsScreen/_transformItemsContainer/_eventItemPrefab(Clone)/_buttonGo
                wait 10");
            ActivitiesStatesModel.HandleActivitiesStates(new ActivitiesData());
            return play;
        }

        // The activities' stored data as the server gives it to every client (CoreActivitiesModule's handler).
        private static void Store(params ActivityData[] nonSleeping)
        {
            var data = new ActivitiesData { Version = SharedModel.GetOrInitServer<ActivitiesData>(5).Version + 1 };
            data.NonSleepingActivities.AddRange(nonSleeping);
            SharedModel.Handle(data);
        }

        private static ScoreboardRowData Row(string name, float visualScore) =>
            new ScoreboardRowData { OwnerId = name.Length * 1000, OwnerName = name, Scores = new[] { visualScore * 17 } };

        [Fact]
        public void TheOwnScoreTakesItsPlaceInTheRunsScoreboardAndANewRunStartsItEmpty()
        {
            Start().Play("add CoreActivitiesModule\nadd SnowballsActivityEntity\nset SnowballsActivityEntity _numRows 3");
            Store(new ActivityData { ActivityId = 0, StartServerTime = 1000.7 });
            ActivitiesModel.Handle(new SnowballsSettingsData { ActivityId = 0, DataId = 1, Version = 1 });
            Assert.Equal(32767L * 1000, ActivitiesUtil.GetActivityStartId(0));

            var scoreboard = new ScoreboardData { ActivityId = 0, DataId = 2, Version = 1, ActivityStartId = 32767L * 1000 };
            scoreboard.Rows.AddRange(new[] { Row("Ann", 10), Row("Bob", 5), Row("Cy", 1) });
            ActivitiesModel.Handle(scoreboard);
            ScoreboardModel.SetVisualScore(0, 7);

            var rows = ScoreboardModel.GetScoreboard(0).Rows;
            Assert.Equal(new[] { "Ann", UsersModel.CurrentBadge.Name, "Bob" }, rows.Select(r => r.OwnerName));
            Assert.Equal(7 * 17, rows[1].TotalScore);
            Assert.Equal(7, ScoreboardModel.GetOwnVisualScore(0));

            Store();
            Store(new ActivityData { ActivityId = 0, StartServerTime = 2000 });
            Assert.Equal(32767L * 2000, ActivitiesUtil.GetActivityStartId(0));
            Assert.Empty(ScoreboardModel.GetScoreboard(0).Rows);
        }
    }
}
