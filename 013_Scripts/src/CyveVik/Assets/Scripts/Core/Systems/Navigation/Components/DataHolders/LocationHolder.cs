/*
 * Turns a location id into its name from the enum model's LocationEnumAttribute names; it holds no
 * state.
 */
using UnityEngine;
using CyveVik.Core.Systems.Navigation.Model.EnumAttributes;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Core.Systems.Navigation.Components.DataHolders
{
    public class LocationHolder : MonoBehaviour
    {
        public static string GetNameFor(int locationId) => EnumModel.GetEnumName<LocationEnumAttribute>(locationId);
    }
}
