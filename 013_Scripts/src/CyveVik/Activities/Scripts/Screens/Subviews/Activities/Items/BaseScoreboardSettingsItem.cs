/*
 * Narrows settings items to scoreboard settings data types, adding no behaviour.
 */
using CyveVik.Activities.Model.Data.Scoreboard;

namespace CyveVik.Activities.Screens.Subviews.Activities.Items
{
  public abstract class BaseScoreboardSettingsItem<T> : BaseSettingsItem<T>
    where T : BaseScoreboardSettingsData, new()
  {
  }
}
