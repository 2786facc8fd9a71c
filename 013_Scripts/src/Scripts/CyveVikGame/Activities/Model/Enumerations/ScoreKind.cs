/*
 * Kinds of score value: a default score or a time.
 */
namespace CyveVik.Activities.Model.Enumerations
{
    public enum ScoreKind
    {
        Default = 0,
        Time = 1
    }
}
