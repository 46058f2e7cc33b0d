using System;
using BrataRen.CityMerge;
using BrataRen.CityMerge.Data;
using BrataRen.CityMerge.WorldArea;
using BrataRen.Framework.Pooling;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    /// <summary>
    /// The game's entry point, which the engine calls: registers the services and sets the UI
    /// data context going.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// The prefabs of the pooled objects, each found by its tag; given by the scene.
        /// </summary>
        public GameObject[] pooledPrefabs = new GameObject[0];

        public void Awake()
        {
            ServiceLocator.Instance.RegisterService(new DataProvider());
            ServiceLocator.Instance.RegisterService<IDataStore>(new PlayerPrefsDataStore());
            ServiceLocator.Instance.RegisterService(new PoolProvider(pooledPrefabs));
        }

        public void Start()
        {
            var context = GameDataContext.Instance;
            context.ListenUpdateEvent();
            context.SetWorld(World.ActiveWorld);

            var playerData = ServiceLocator.Instance.GetService<DataProvider>()
                .GetSingleData<PlayerData>("Data/defaultPlayerData");
            foreach (WorldType worldType in Enum.GetValues(typeof(WorldType)))
            {
                var worldData = playerData.NewWorldData[(int) worldType];
                context.SetCurrPlayerExperience(worldData.Experience, worldType);
                context.SetCurrPlayerSoftCurrency(worldData.Currency, worldType);
            }
        }

        public void Update()
        {
            CityMergeServices.GetStackableService().Update(Time.deltaTime);
        }
    }
}
