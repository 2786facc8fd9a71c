/*
 * The state of one content loading step: waiting, loading, success, failure or released.
 */
namespace CyveVik.App.Services.Content.Model.Enumerations
{
    public enum StepState
    {
        Waiting = 0,
        Loading = 1,
        LoadingSuccess = 2,
        LoadingFail = 3,
        Released = 4
    }
}
