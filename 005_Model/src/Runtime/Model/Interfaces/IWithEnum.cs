/*
 * Declares an interface with no members, which implementing types carry as a bare type.
 */
namespace PrinoNo.EnumLib.Model.Interfaces
{
    public interface IWithEnum
    {
    }
}
