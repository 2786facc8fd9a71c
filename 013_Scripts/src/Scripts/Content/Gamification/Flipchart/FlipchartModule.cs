/*
 * Declares the flipchart gamification module by closing BaseGamificationModule over this type, and
 * adds no members of its own.
 */
using CyveVik.Gamification.Modules.Flipchart.Entities;
using CyveVik.Gamification.Modules.Flipchart.Model;

namespace CyveVik.Gamification.Modules.Flipchart
{
    public class FlipchartModule : BaseGamificationModule<FlipchartModule>
    {
        
    }
}
