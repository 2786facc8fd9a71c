/*
 * Generic DataHolder typed for QuestionData, with no members of its own.
 */
using CyveVik.Activities.Modules.Questions.Model.Data;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Activities.Modules.Questions.Components
{
	public class QuestionHolder : DataHolder<QuestionData>
	{
	}
}
