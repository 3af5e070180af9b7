/// <summary>
/// Starfish states from zero; Attack2 is three while Attack1 is five.
/// </summary>
enum StarfishState
{
    Idle, Move, Jump, Attack2, RunAway, Attack1, BeShot, Death
}
