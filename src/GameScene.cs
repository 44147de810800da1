/*
 * Maps the game's scenes to integer ids and tracks which scene is current and which one a load is
 * heading to. GetSceneID turns an EnScene value into its id. The constants and nested static
 * classes give the same five ids under other names. CheckScene compares an id against Unity's
 * loaded level, while CheckScene2 compares it against s_iCurSceneID, which other code has to keep
 * up to date.
 */
using UnityEngine;
/// <summary>
/// 场景
/// </summary>
public class GameScene
{
    private const string TAG = "GameScene-> ";

    /// <summary>
    /// Each member's value equals the matching c_iScene constant, but callers should convert
    /// through GetSceneID rather than rely on the cast.
    /// </summary>
    public enum EnScene
    {
        Lunch = 0,
        Login = 1,
        Loading = 2,
        Hall = 3,
        Game = 4
    }

    public const int c_iSceneLunchID = 0;
    public const int c_iSceneLoginID = 1;
    public const int c_iSceneLoadingID = 2;
    public const int c_iSceneHallID = 3;
    public const int c_iSceneGameID = 4;

    // The same scene ids under the other names the code reads
    public const int STARTUP = c_iSceneLoginID, ScenePreLogo = c_iSceneLoginID;
    public const int Loading = c_iSceneLoadingID;
    /// <summary>
    /// Room and ScenePlaza both resolve to the hall id 3, so a check against either one matches the
    /// same scene.
    /// </summary>
    public const int Room = c_iSceneHallID, ScenePlaza = c_iSceneHallID;
    public const int Game = c_iSceneGameID, SceneFish = c_iSceneGameID;

    public static class EmSceneType
    {
        public const int Hall = c_iSceneHallID, Fishing = c_iSceneGameID;
    }

    public static class emType
    {
        public const int PlazaScene = c_iSceneHallID, GameScene = c_iSceneGameID;
    }

    public static class enScene
    {
        public const int RoomList = c_iSceneHallID, GameScene = c_iSceneGameID;
    }

    /// <summary>
    /// An undefined value such as (EnScene)7 reaches the default branch and yields the login id 1,
    /// not the launch id 0.
    /// </summary>
    static public int GetSceneID(EnScene enScene)
    {
        switch (enScene)
        {
            case EnScene.Lunch:
                return c_iSceneLunchID;
            case EnScene.Login:
                return c_iSceneLoginID;
            case EnScene.Loading:
                return c_iSceneLoadingID;
            case EnScene.Hall:
                return c_iSceneHallID;
            case EnScene.Game:
                return c_iSceneGameID;
            default:
                return c_iSceneLoginID;
        }
    }
    /// <summary>
    /// Application.loadedLevel is the build index of the last loaded level, so the id is treated as
    /// a build index here.
    /// </summary>
    static public bool CheckScene(int targetScene)
    {
        if (Application.loadedLevel == targetScene)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Reads only the static field and never asks Unity, so the result is only as current as the
    /// last assignment to s_iCurSceneID, which starts as login.
    /// </summary>
    static public bool CheckScene2(int targetScene)
    {
        if (s_iCurSceneID == targetScene)
        {
            return true;
        }
        return false;
    }

    //当前场景
    static public int s_iCurSceneID = c_iSceneLoginID;

    //场景加载  smallLoading
    static public int s_iLoadingTargetSceneID = c_iSceneHallID;
}

public static class SceneType
{
    public const int PLAZA_SENSE = GameScene.c_iSceneHallID, GAME_SENSE = GameScene.c_iSceneGameID;
}
