/*
 * Base for the Firestore data enum attributes; it turns CanSlidePersistent on for each one.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public abstract class BaseFirestoreEnumAttribute : BaseEnumAttribute
    {
        public override bool CanSlidePersistent => true;
    }
}
