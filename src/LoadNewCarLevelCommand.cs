/*
 * Load-level button that chooses the next level from the currently selected vehicle type. Each
 * type maps to an order, and each order maps to a level name that is written into the level
 * settings before the base handler runs. Awake subscribes to the finished and reloaded events,
 * which show the button only when the next level is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame.Gameplay;
using Settings;

public class LoadNewCarLevelCommand : LoadLevelCommand
{
    public static readonly Dictionary<int, int> enumToActualOrder = new Dictionary<int, int>()
    {
        {(int)CurrencyMenus.VehicleType.FlatDeck,3},
        {(int)CurrencyMenus.VehicleType.Sedan,7},
        {(int)CurrencyMenus.VehicleType.Pickup,5},
        {(int)CurrencyMenus.VehicleType.Cabover,4},
        {(int)CurrencyMenus.VehicleType.Van,6},
        {(int)CurrencyMenus.VehicleType.Lowboy,2},
        {(int)CurrencyMenus.VehicleType.Flatbed,1},
        {(int)CurrencyMenus.VehicleType.Dump,0},
        {(int)CurrencyMenus.VehicleType.Bumper,8},
        {(int)CurrencyMenus.VehicleType.BigRig,9}
    };

    string levelToLoad;
    GameMode nextGameMode;

    protected override void Awake()
    {
        base.Awake();
        GameManager.Instance.GameFinished += HandleLevelFinished;
        GameManager.Instance.LevelDataReloaded += HandleLevelFinished;
        levelName = UnitySceneManager.GameSceneName;
    }

    void HandleLevelFinished()
    {
        nextGameMode = GameSettings.Instance.levelSettings.GameMode;
        gameObject.SetActive(GameManager.Instance.NextUnlocked);
        // The game mode is passed by ref, so the call may replace nextGameMode.
        levelToLoad = GameManager.Instance.GetNextLevelName(ref nextGameMode, GameManager.Instance.LevelIndex);
    }

    protected override void HandlePressed(Button button)
    {
        Debug.LogError("CurrencyMenus.vehicleType " + CurrencyMenus.vehicleType);
        int newOrder = 0;
        if (enumToActualOrder.TryGetValue((int)CurrencyMenus.vehicleType, out newOrder))
        {
            // Each vehicle gets a block of five levels and starts at the first one. Example: Sedan
            // maps to 7, giving 7 * 5 + 1 = 36 and "level36"; Dump maps to 0, giving "level01".
            newOrder = newOrder * 5 + 1;
        }
        else
        {
            // An unmapped type falls back to the first level.
            newOrder = 1;
        }
        // This local hides the levelName member set in Awake; the built name goes to GameSettings
        // instead.
        string levelName = "level";

        // Pads to two digits, so 6 becomes "level06".
        if (newOrder < 10)
        {
            levelName += "0" + newOrder.ToString();
        }
        else
        {
            levelName += newOrder;
        }

        Debug.LogError("trying to load " + levelName);

        GameSettings.Instance.levelSettings.LevelName = levelName;
        base.HandlePressed(button);
    }
}
