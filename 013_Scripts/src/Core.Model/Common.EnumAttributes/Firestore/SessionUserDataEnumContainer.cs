namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    /// <summary>
    /// Empty enum container bound to SessionUserDataEnumAttribute; all of its behaviour is
    /// inherited.
    /// </summary>
    public class SessionUserDataEnumContainer : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumContainer<SessionUserDataEnumAttribute>
    {
    }
}
