namespace _modules._simple_fusion._scripts._input
{
    /// <summary>
    /// Bit ids of Input.NetworkButtons. The InputManager sets the second bit from the action that
    /// it calls crouch; PlayerMovement reads the same bit as sprint.
    /// </summary>
    public enum PlayerButtons
    {
        JUMP = 0,
        SPRINT = 1,
        Jump = JUMP,
        Crouch = SPRINT
    }
}
