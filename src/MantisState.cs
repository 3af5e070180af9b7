/// <summary>
/// Mantis behaviour states numbered from zero in listed order, Death last.
/// </summary>
enum MantisState
{
    Idle, Move, Jump, Attack_A, Attack_B, RunAway, BeShot, Death
}
