using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.Gamification.Modules.Gathering
{
    //--------------------------------------------------------------------------------------------------------------
    public class GatheringModule : BaseGamificationModule<GatheringModule>
    {
    }
}
