/*
 * The minimal activity entity contract: its id and its kind.
 */
using CyveVik.Activities.Model.Enumerations;

namespace CyveVik.Activities.Model.Interfaces
{
    public interface IActivityEntity
    {
        int ActivityId { get; }
        ActivityKind ActivityKind { get; }
    }
}
