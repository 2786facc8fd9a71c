/*
 * Plain title and theme text pair that ThemePopupSubview shows via StartWith.
 */
namespace CyveVik.Activities.Modules.Polls.Model.Data.Common
{
    public class ThemeData
    {
        public string Title { get; set; }
        
        public string Theme { get; set; }
    }
}
