// Stand-in for UnityEngine.UI.ToggleGroup: of the shown toggles that name it as their group, one is on at a time;
// unless it allows switching off, the one that is on stays on until another turns on (Toggle does the work).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  public class ToggleGroup : UIBehaviour {
    [SerializeField] private bool m_AllowSwitchOff;

    internal bool AllowSwitchOff => m_AllowSwitchOff;
  }
}
