/*
 * Extends IWithEnum with a callback invoked when the enum's contents change.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace PrinoNo.EnumLib.Model.Interfaces
{
    public interface IWithEnumWhoReacts : IWithEnum
    {
        void ReactOnEnumChanged();
    }
}
