/// <summary>
/// Names twelve bosses, numbered zero (Mole) through eleven (HermitCrab) by default.
/// </summary>
public enum BossName
{
    Mole,
    Chick,
    Sheep,
    Hedgehog,
    Shark,
    Husky,
    Diestrammena,
    Rabbit,
    StarFish,
    Mantis,
    Armadillo,
    HermitCrab
}
