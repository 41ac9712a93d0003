/// <summary>
/// Playback states of an animation, plus a forward or backward play order.
/// </summary>
public enum AnimationPlayState
{
    stopped,
    playing,
    paused
}

public enum PlayOrder
{
    forward,
    backward
}
