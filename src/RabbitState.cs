/// <summary>
/// Rabbit states numbered from zero; Idle, the default value, comes first.
/// </summary>
enum RabbitState
{
    Idle, HighJump, LowJump, Spasticity, RunAway, BeShot, Death
}
