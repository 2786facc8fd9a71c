/*
 * Declares an empty Unity property attribute that carries no data.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Attributes
{
    public class Range255Attribute : PropertyAttribute
    {
    
    }
}
