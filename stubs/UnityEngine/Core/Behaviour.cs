// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
using UnityEngine.StandIn;

namespace UnityEngine {
  public class Behaviour : Component {
    private bool _enabled = true;

    internal bool Awoken { get; set; }
    internal bool Started { get; set; }

    public bool enabled {
      get => _enabled;
      set {
        if (_enabled == value) return;
        _enabled = value;
        if (Awoken && gameObject.activeInHierarchy) {
          Engine.Send(this, value ? "OnEnable" : "OnDisable");
        }
      }
    }

    public bool isActiveAndEnabled => _enabled && Awoken && gameObject && gameObject.activeInHierarchy;
  }
}
