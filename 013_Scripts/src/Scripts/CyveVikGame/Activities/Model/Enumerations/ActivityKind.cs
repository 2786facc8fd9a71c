/*
 * Kinds an activity entity can be: default or presentation.
 */
namespace CyveVik.Activities.Model.Enumerations
{
    public enum ActivityKind
    {
        Default = 0,
        Presentation = 1
    }
}
