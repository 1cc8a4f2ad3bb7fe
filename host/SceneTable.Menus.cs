// The scene table, menus: GameStart (sign-in) and MainMenu with their panels and prefabs.
using UnityEngine;

public static partial class SceneTable
{
    static void GameStart() { Root<GameStartManager>("GameStartManager"); }

    static void MainMenu() { Root<MainMenuManager>("MainMenuManager"); }

    static void MenuPrefabs() { }
}
