namespace CyveVik.App.Modules.Character.Model.Enumerations
{
    /// <summary>
    /// The character's animator state (the PlayerState parameter); the dances follow one another from Dance1 on
    /// </summary>
    public enum CharacterState
    {
        Idle,
        Walking,
        Running,
        Jumping,
        SittingA,
        SittingB,
        Dance1,
        Twerk,
        LastDancingAnim
    }
}
