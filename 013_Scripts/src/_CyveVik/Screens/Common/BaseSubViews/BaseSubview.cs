/*
 * A base for subviews that are shown and hidden by activating their GameObject; Hide is not
 * virtual, so subclasses react in OnDisable.
 */
using UnityEngine;

namespace CyveVik.App.Screens.Common
{
    public abstract class BaseSubview : MonoBehaviour
    {
        public virtual void Show() => gameObject.SetActive(true);

        public void Hide() => gameObject.SetActive(false);

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
