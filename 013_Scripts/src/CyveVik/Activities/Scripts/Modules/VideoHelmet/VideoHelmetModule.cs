/*
 * Activities module that only inherits slot registration from its base.
 */
namespace CyveVik.Activities.Modules.VideoHelmet
{
  public class VideoHelmetModule : BaseActivitiesModule<VideoHelmetModule>
  {
  }
}
