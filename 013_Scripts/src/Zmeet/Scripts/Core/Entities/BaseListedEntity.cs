/*
 * A generic entity base whose type argument must be the deriving class itself.
 */
using PrinoNo.CoreLib.Patterns.Listing;

namespace CyveVik.Core.Entities
{
    public abstract class BaseListedEntity<T> : ListedMonoBehaviour<T> where T: BaseListedEntity<T>
    {
    }
}
