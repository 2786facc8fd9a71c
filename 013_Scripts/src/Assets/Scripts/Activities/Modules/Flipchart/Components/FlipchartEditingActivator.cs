/*
 * When enabled, finds the owning flipchart entity, collects the FlipchartCard components under its
 * left and right containers, and passes them with the role and room condition ids, the question
 * and the background sprites to the editing HUD; disabling hides that HUD's popup again. The HUD's
 * static Instance must already be set when this enables.
 */
using UnityEngine;
using CyveVik.Activities.Components.Conditions;
using CyveVik.Activities.Modules.Flipchart.Entities;

namespace CyveVik.Activities.Modules.Flipchart.Components
{
    public class FlipchartEditingActivator
        : MonoBehaviour
    {
        [SerializeField] private PlayerRoleCondition _playerRoleCondition;
        [SerializeField] private RoomCondition _roomCondition;

        private void OnEnable()
        {
            var entity = GetComponentInParent<FlipchartActivityEntity>();

            FlipchartEditingHudSubview.Instance.OnFlipchartShown(entity.ActivityId, _playerRoleCondition.RequestedPlayerRoleId, _roomCondition.RoomId,
                entity.GetLeftCards().GetComponentsInChildren<FlipchartCard>(), entity.GetRightCards().GetComponentsInChildren<FlipchartCard>(),
                entity.GetQuestion(), entity.GetSpritesBackgrounds());
        }

        private void OnDisable()
        {
            FlipchartEditingHudSubview.Instance.OnFlipchartHide();
        }
    }
}
