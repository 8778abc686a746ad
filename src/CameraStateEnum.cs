/// <summary>
/// Two camera states: no behaviour set, or following its target.
/// </summary>
public enum CameraStateEnum
{
    None,
    FollowTheTarget
}
