/// <summary>
/// Sheep states numbered from zero; HighJump sits after RunAway, at five.
/// </summary>
enum SheepState
{
    Idle, JumpUp, JumpDown, WaitHigh, RunAway, HighJump, BeShot, Death
}
