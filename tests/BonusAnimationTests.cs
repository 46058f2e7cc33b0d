/*
 * Plays the bonus in the second world and checks its effects: the total is cleared, the icon's
 * scale is back to one, the pooled floating text shows "1.5K" with the bucks image, and the bucks
 * effect sits at the icon. It then checks that the pool reuses objects and that the bonus does
 * nothing while the icon is inactive.
 */
using BrataRen.CityMerge.WorldArea;
using BrataRen.Framework.Pooling;
using BrataRen.Framework.Services;
using Game.Scripts.Controllers.UI.Panels;
using UnityEngine;
using Xunit;

namespace CityMerge.Tests
{
    public class BonusAnimationTests : GameTest
    {
        [Fact]
        public void BonusFloatsTheEarnedTotalAndSendsTheWorldsEffectToTheIconFromThePool()
        {
            var pool = ServiceLocator.Instance.GetService<PoolProvider>();
            var icon = GameObject.FindGameObjectWithTag("CurrencyIcon");
            World.ActiveWorld = WorldType.Second;
            Context.SetTotalEarnedCoin(1500);

            Context.PlayBonusAnimation(Example.Program.BonusStartTag);

            Assert.Equal(0, Context.GetTotalEarnedCoin());
            Assert.Equal(Vector3.one, icon.transform.localScale);
            // Both went back to the pool, so they are handed out again.
            var floatingBonus = pool.RequestGameObject("floatingBonusFX");
            var bucksEffect = pool.RequestGameObject("bucksFX");
            var floatingText = floatingBonus.GetComponent<FloatingGameObject>();
            // 1500 divided once by 1000 gives 1.5 with the abbreviation K, as GetFormattedValue
            // computes.
            Assert.Equal("1.5K", floatingText.Text);
            Assert.Equal(FloatingGameObjectType.Bucks, floatingText.ImageType);
            Assert.Equal(icon.transform.position, bucksEffect.transform.position);

            // Deactivating the object puts it back in the pool, so the next request must hand back
            // this same instance.
            floatingBonus.SetActive(false);
            Context.PlayBonusAnimation(Example.Program.BonusStartTag);
            Assert.Same(floatingBonus, pool.RequestGameObject("floatingBonusFX"));

            // FindGameObjectWithTag skips inactive objects, so the icon can't be found, and the
            // test expects the total to stay at 700.
            icon.SetActive(false);
            Context.SetTotalEarnedCoin(700);
            Context.PlayBonusAnimation(Example.Program.BonusStartTag);
            icon.SetActive(true);
            Assert.Equal(700, Context.GetTotalEarnedCoin());
        }
    }
}
