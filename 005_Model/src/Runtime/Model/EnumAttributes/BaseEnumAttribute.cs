/*
 * Base property attribute giving the fixed names an enum falls back to when no container is
 * active, plus display text that lists them.
 */
using UnityEngine;

namespace PrinoNo.EnumLib.Model.EnumAttributes
{
    public abstract class BaseEnumAttribute : PropertyAttribute
    {
        protected static readonly string[] EmptyNames = new string[0];
        protected static readonly string[] DefaultNames = { "Default" };
        private static readonly string[] ReservedNames = { "Reserved" };
        private const string PersistentTextPrefix = "Persistent: ";

        private string _persistentText;

        public virtual string[] PersistentNames => ReservedNames;
        public virtual bool CanSlidePersistent => false;

        public string PersistentText
        {
            get
            {
                if (string.IsNullOrEmpty(_persistentText))
                {
                    // Built on first read and then cached; the base list gives "Persistent:
                    // Reserved".
                    _persistentText = PersistentTextPrefix + string.Join(", ", PersistentNames);
                }

                return _persistentText;
            }
        }
    }
}
