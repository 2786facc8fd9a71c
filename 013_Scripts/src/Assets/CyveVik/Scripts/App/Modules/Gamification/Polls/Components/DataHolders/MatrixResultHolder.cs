/*
 * A DataHolder typed to hold a MatrixResultData value; it adds no members.
 */
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Gamification.Modules.Polls.Components.DataHolders
{
    public class MatrixResultHolder : DataHolder<MatrixResultData> {}
}
