/*
 * Resets TemplateManager and checks that HeroManager reads the shipped hero table: id 11001 yields
 * a row with that id and a non-empty name, and -1 yields null.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class TemplateTests
    {
        [Fact]
        public void HeroManagerReadsHeroRowsFromTheShippedTable()
        {
            TemplateManager.Instance.Reset();
            var hero = HeroManager.Singleton.GetHeroTemplate(11001);
            Assert.NotNull(hero);
            Assert.Equal(11001, hero.Id);
            Assert.False(string.IsNullOrEmpty(hero.Name));
            Assert.Null(HeroManager.Singleton.GetHeroTemplate(-1));
        }
    }
}
