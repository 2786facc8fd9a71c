// Stand-in for UnityEngine.UI.Selectable: a UI control that can be made interactable and selected.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  public class Selectable : UIBehaviour {
    public bool interactable { get; set; } = true;

    public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
  }
}
