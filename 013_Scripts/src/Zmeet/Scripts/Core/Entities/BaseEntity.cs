/*
 * An empty base class that gives entity components one common MonoBehaviour type.
 */
using UnityEngine;

namespace CyveVik.Core.Entities
{
    public abstract class BaseEntity : MonoBehaviour
    {
    }
}
