/// <summary>
/// Mole states numbered from zero, starting with BeforeAppear before Appear.
/// </summary>
enum MoleState
{
    BeforeAppear, Appear, LookingAround, Leave, Move, BeShot, Death
}
