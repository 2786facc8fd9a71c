namespace CyveVik.App.Model.Eye.Enumerations
{
    /// <summary>
    /// Where the camera looks from: my avatar (None, the usual mode, also named Avatar), a drone, or an eye
    /// </summary>
    public enum EyeMode
    {
        None,
        Avatar = None,
        Drone,
        Eye
    }
}
