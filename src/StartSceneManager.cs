using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// Start scene entry point. Loads the data assets, creates the game-wide managers and opens the
/// home scene.
/// </summary>
public class StartSceneManager : MonoBehaviour
{
    void Start()
    {
        // ZendaRaData comes first since the others and the managers read it. Loading an asset
        // runs its Init, which also opens the database for StrategyGameData.
        ZendaRaData zendaRaData = Resources.Load<ZendaRaData>("Data/ZendaRaData");
        StrategyGameData strategyGameData = Resources.Load<StrategyGameData>("Data/StrategyGameData");
        MonsterCraftGameData monsterCraftGameData = Resources.Load<MonsterCraftGameData>("Data/MonsterCraftGameData");

        if (SMSceneManager.Instance == null)
        {
            CreateManager<TimeManager>();
            CreateManager<AudioManager>();
            CreateManager<ParticleManager>();
            CreateManager<ResourceManager>();
            CreateManager<ClaimTimerHelper>();
            CreateManager<PluginManager>();
            CreateManager<SMSceneManager>();
        }
        else
        {
            // Back in the start scene (after a reset) the managers are still there and the
            // assets come from the cache without a new load, so Init runs again to read the
            // reset profile from the database.
            zendaRaData.Init();
            strategyGameData.Init();
            monsterCraftGameData.Init();
        }

        SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
    }

    static T CreateManager<T>() where T : Component
    {
        GameObject managerObj = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(managerObj);
        return managerObj.AddComponent<T>();
    }
}
