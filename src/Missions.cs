/// <summary>
/// Mission kinds numbered from one, so zero matches no listed mission.
/// </summary>
enum Missions
{
    MainStage = 1,
    MainBoss,
    BigMonster,
    Monsters,
    Terrorist,
    RestorationOfFacilities,
    RescueCommander,
    MaterialSupply,
    RescueMercenary,
}
