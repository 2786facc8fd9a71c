/*
 * Exposes the map popup from the scene through a static property, so other code can reach it
 * without holding a reference to this component.
 */
using UnityEngine;
using CyveVik.App.Screens.Game.Popups.Game.Map;

namespace CyveVik.App.Screens.Game.Popups.Game
{
    public class GamePopups : MonoBehaviour
    {
        /// <summary>
        /// Stays null until Awake has run, and the last GamePopups instance to wake up wins.
        /// </summary>
        public static MapPopupSubview Map { get; private set; }
        
        [SerializeField] private MapPopupSubview _mapPopupSubview = default;

        #region Inited from here
        
        private void Awake()
        {
            Map = _mapPopupSubview;
        }
        #endregion
    }
}
