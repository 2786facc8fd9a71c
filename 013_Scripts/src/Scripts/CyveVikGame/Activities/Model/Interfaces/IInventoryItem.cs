/*
 * A read-only view of an inventory item: its max and current counts, two progress values and
 * whether it can be applied.
 */
namespace CyveVik.Activities.Model.Interfaces
{
    public interface IInventoryItemReadonly
    {
        int MaxNum { get; }
        int CurrentNum { get; }
        float ProductionProgress { get; }
        float CanApplyProgress { get; }
        bool CanApply { get; }
    }
}
