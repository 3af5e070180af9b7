/// <summary>
/// Shark states from zero; Move, not an idle state, is the default.
/// </summary>
enum SharkState
{
    Move, Attack, Rush, RunAway, BeShot, Death
}
