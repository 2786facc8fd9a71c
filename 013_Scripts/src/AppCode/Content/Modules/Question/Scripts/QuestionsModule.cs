/*
 * Questions activities module that specializes the generic base module with itself.
 */
namespace CyveVik.Activities.Modules.Questions
{
	public class QuestionsModule : BaseActivitiesModule<QuestionsModule>
	{
	}
}
