/// <summary>
/// Menu screen that StateLoading opens, stored as GameRuntimeData.chooseModel by the screens that
/// return to the menus: 0 main, 2 weapon, 3 role, 4 skate (StateFinal), 5 finite stages
/// (GSMissionSituation), 6 after login (StateAccount).
/// </summary>
public enum UIStateId
{
    MainMenu = 0,
    Stage = 1,
    Shop = 2,
    Character = 3,
    Skate = 4,
    Challenge = 5,
    Notice = 6,
}
