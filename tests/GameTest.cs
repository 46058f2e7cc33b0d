using System;
using BrataRen.CityMerge;
using BrataRen.CityMerge.Data;
using BrataRen.CityMerge.WorldArea;
using BrataRen.Framework.Services;
using Game.Scripts.Controllers;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// The game holds one context, one service locator and one scene, as a running game does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CityMerge.Tests
{
    /// <summary>
    /// Starts the game once, in the example's scene, and puts the player's data back to the file's
    /// before each test.
    /// </summary>
    public abstract class GameTest
    {
        protected static readonly GameController Controller;

        // The timers' colours while running and when stopped.
        protected static readonly Color32 Green = new Color32(3, 202, 46, 255);
        protected static readonly Color32 Red = new Color32(144, 29, 68, 255);

        static GameTest()
        {
            Controller = Example.Program.BuildScene();
            Controller.Awake();
            Controller.Start();
        }

        protected readonly PlayerData PlayerData;

        protected GameTest()
        {
            PlayerData = ServiceLocator.Instance.GetService<DataProvider>()
                .GetSingleData<PlayerData>("Data/defaultPlayerData");
            JsonConvert.PopulateObject(Resources.Load<TextAsset>("Data/defaultPlayerData").text, PlayerData,
                new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            World.ActiveWorld = WorldType.First;
            var stackableService = CityMergeServices.GetStackableService();
            Array.Clear(stackableService.RemainingTime);
            Array.Clear(stackableService.EnableGoldProduction);
        }

        protected static GameDataContext Context => GameDataContext.Instance;

        protected static T Value<T>(string path, WorldType? worldType = null)
        {
            return Context.GetValue<T>(worldType == null ? path : worldType + "." + path);
        }

        protected NewWorldData WorldData(WorldType worldType)
        {
            return PlayerData.NewWorldData[(int) worldType];
        }
    }
}
