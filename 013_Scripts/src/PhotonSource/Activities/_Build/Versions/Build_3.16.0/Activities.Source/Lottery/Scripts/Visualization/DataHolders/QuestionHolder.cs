/*
 * DataHolder component specialised to hold a QuestionData value.
 */
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Activities.Modules.Polls.Components.DataHolders
{
	public class QuestionHolder : DataHolder<QuestionData> {}
}
