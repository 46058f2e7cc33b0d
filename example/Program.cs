using System;
using BrataRen.CityMerge;
using BrataRen.CityMerge.WorldArea;
using Game.Scripts.Controllers;
using Game.Scripts.Controllers.UI.Panels;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Does the engine's part and no more: makes the scene objects that the game looks up, runs
    /// GameController's Awake, Start and a few Update frames, and prints the context's values.
    /// </summary>
    public static class Program
    {
        public const string BonusStartTag = "BonusStart";

        public static void Main()
        {
            var controller = BuildScene();
            controller.Awake();
            controller.Start();

            // A double-gold boost of 3725 s in the first world, as a watched rewarded video gives.
            CityMergeServices.GetStackableService().RemainingTime[(int) WorldType.First] = 3725;
            Time.deltaTime = 1f;
            for (int frame = 0; frame < 3; frame++)
            {
                controller.Update();
            }

            var context = GameDataContext.Instance;
            context.SetTotalEarnedCoin(1500);
            context.PlayBonusAnimation(BonusStartTag);

            foreach (WorldType worldType in Enum.GetValues(typeof(WorldType)))
            {
                Console.WriteLine($"{worldType}: level {Value(worldType, GameDataContext.PLAYER_LEVEL_UI_KEY)}, " +
                                  $"experience {Value(worldType, GameDataContext.PLAYER_EXP_TEXT_UI_KEY)}, " +
                                  $"soft currency {Value(worldType, GameDataContext.PLAYER_SOFT_CURR_KEY)}, " +
                                  $"double gold {Value(worldType, GameDataContext.DOUBLE_GOLD_PRODUCTION_TIME_TEXT) ?? "off"}");
            }
        }

        private static object Value(WorldType worldType, string path)
        {
            return GameDataContext.Instance.GetValue<object>(worldType + "." + path);
        }

        /// <summary>
        /// The scene: the camera, the currency icon, the start object of the bonus, and the
        /// GameController holding the blank prefabs of the pooled effects.
        /// </summary>
        public static GameController BuildScene()
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            new GameObject("Currency Icon") { tag = "CurrencyIcon" }.transform.position = new Vector3(-2f, 4f, 0f);
            new GameObject("Bonus Start") { tag = BonusStartTag };

            var floatingBonus = Prefab("floatingBonusFX");
            floatingBonus.AddComponent<FloatingGameObject>();

            var controller = new GameObject("Game Controller").AddComponent<GameController>();
            controller.pooledPrefabs = new[]
            {
                floatingBonus, Prefab("mergeFX"), Prefab("goldFX"), Prefab("bucksFX"), Prefab("winterFX")
            };
            return controller;
        }

        // Prefabs are assets, not objects of the running scene: they stay inactive.
        private static GameObject Prefab(string tag)
        {
            var prefab = new GameObject(tag) { tag = tag };
            prefab.SetActive(false);
            return prefab;
        }
    }
}
