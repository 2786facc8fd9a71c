using UnityEngine;

namespace CyveVik.App.Constants
{
    public static class KeyCodes
    {
        /// <summary>
        /// The keyboard's number keys in their row's order, 1 to 9 then 0
        /// </summary>
        public static readonly KeyCode[] NumericKeys =
        {
            KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5,
            KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0
        };
    }
}
