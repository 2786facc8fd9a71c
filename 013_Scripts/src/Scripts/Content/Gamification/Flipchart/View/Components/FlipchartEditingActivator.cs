/*
 * When enabled, it gathers the parent flipchart entity, the role and room from its condition
 * components, and the card components under the left and right containers, and hands them to the
 * editing HUD singleton. When disabled, it hides the popup.
 */
using CyveVik.Gamification.Components.Conditions;
using CyveVik.Gamification.Modules.Flipchart.Entities;
using UnityEngine;

namespace CyveVik.Gamification.Modules.Flipchart.Components
{
    public class FlipchartEditingActivator : MonoBehaviour
    {
        [SerializeField] private PlayerRoleCondition _playerRoleCondition;
        [SerializeField] private RoomCondition _roomCondition;
        
        private void OnEnable()
        {
            // Needs a FlipchartGameEntity on this object or an ancestor. It also needs
            // FlipchartEditingHudSubview.Instance, which is assigned in that subview's Awake.
            FlipchartGameEntity gameEntity = GetComponentInParent<FlipchartGameEntity>();
            FlipchartEditingHudSubview.Instance.OnFlipchartShown(
                gameId: gameEntity.GameId,
                teamRoleId: _playerRoleCondition.RequestedPlayerRoleId, 
                roomId: _roomCondition.RoomId,
                leftCards: gameEntity.GetLeftCards().GetComponentsInChildren<FlipchartCard>(),
                rightCards: gameEntity.GetRightCards().GetComponentsInChildren<FlipchartCard>(),
                question: gameEntity.GetQuestion(),
                spritesBackground: gameEntity.GetSpritesBackgrounds());
        }

        private void OnDisable()
        {
            FlipchartEditingHudSubview.Instance.OnFlipchartHide();
        }
    }
}
