// Stand-in for UnityEngine.UI.ToggleGroup: of the shown toggles that name it as their group, one is on at a time;
// unless it allows switching off, a toggle turns off only while another of them is on (Toggle does the work).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  public class ToggleGroup : UIBehaviour {
    [SerializeField] private bool m_AllowSwitchOff;

    internal bool AllowSwitchOff => m_AllowSwitchOff;
  }
}
