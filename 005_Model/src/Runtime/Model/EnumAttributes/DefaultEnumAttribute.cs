/*
 * Attribute variant whose fallback is the single Default name, with sliding allowed.
 */
namespace PrinoNo.EnumLib.Model.EnumAttributes
{
    public abstract class DefaultEnumAttribute : BaseEnumAttribute
    {
        public override string[] PersistentNames => DefaultNames;
        public override bool CanSlidePersistent => true;
    }
}
