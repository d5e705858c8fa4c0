/*
 * Checks, through the trader's offer and its items' required keys, how the plug-in changes which
 * world key each item needs: its defaults, edits under "02 Spices", switching "01 General" Enabled
 * off, and destroying it. xUnit builds a new instance for each test, so each gets its own plug-in
 * and trader, and Dispose destroys that plug-in afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace FeastProgress.Tests
{
    public class FeastProgressPluginTests : IDisposable
    {
        private readonly FeastProgressPlugin _plugin = new GameObject("BepInEx").AddComponent<FeastProgressPlugin>();
        private readonly Trader _trader = new Trader();

        public FeastProgressPluginTests()
        {
            // GlobalKeys is static and shared by every test, so it is reset before each one; only
            // these three keys count as set.
            Trader.GlobalKeys.Clear();
            Trader.GlobalKeys.UnionWith(new[] { "defeated_eikthyr", "defeated_gdking", "defeated_bonemass" });
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(_plugin);
        }

        /// <summary>
        /// Takes prefab names and keys in pairs; a null name stocks an item with no prefab.
        /// </summary>
        private void Stock(params string[] prefabAndKey)
        {
            for (int i = 0; i < prefabAndKey.Length; i += 2)
                _trader.m_items.Add(new Trader.TradeItem
                {
                    m_prefab = prefabAndKey[i] == null ? null : new GameObject(prefabAndKey[i]).AddComponent<ItemDrop>(),
                    m_requiredGlobalKey = prefabAndKey[i + 1]
                });
        }

        private string[] Offered()
        {
            return _trader.GetAvailableItems().Select(item => item.m_prefab.gameObject.name).ToArray();
        }

        private string[] Keys()
        {
            return _trader.m_items.Select(item => item.m_requiredGlobalKey).ToArray();
        }

        [Fact]
        public void DefaultKeysGateTheSpices()
        {
            // defeated_dragon is not set, yet SpiceMountains is expected on offer, so the plug-in
            // must change what gates it, while SpicePlains stays hidden.
            Stock("SpiceForests", "defeated_gdking", "SpiceMountains", "defeated_dragon", "SpicePlains", "defeated_goblinking");

            Assert.Equal(new[] { "SpiceForests", "SpiceMountains" }, Offered());
        }

        [Fact]
        public void ConfigEditsCountOnTheNextBuild()
        {
            Stock("SpicePlains", "defeated_goblinking", "SpiceOceans", "defeated_serpent", "Coins", "defeated_queen", null, "defeated_fader");
            // Before any edit neither spice is offered, and the item with no prefab is never
            // dereferenced here because defeated_fader is not set.
            Assert.Empty(Offered());

            // Values are trimmed: " defeated_eikthyr " becomes that set key, which opens
            // SpicePlains, and a blank value becomes an empty key, which offers SpiceOceans to
            // all.
            _plugin.Config.Bind("02 Spices", "SpicePlains", "", "").Value = " defeated_eikthyr ";
            _plugin.Config.Bind("02 Spices", "SpiceOceans", "", "").Value = " ";

            Assert.Equal(new[] { "SpicePlains", "SpiceOceans" }, Offered());
            // Coins and the item with no prefab keep their own keys.
            Assert.Equal(new[] { "defeated_eikthyr", "", "defeated_queen", "defeated_fader" }, Keys());
        }

        [Fact]
        public void SwitchedOffGivesBackTheGameKeys()
        {
            Stock("SpiceForests", "defeated_gdking", "SpiceMountains", "defeated_dragon");
            Assert.Equal(2, Offered().Length);

            // With Enabled false, SpiceMountains is gated by defeated_dragon again and drops out.
            _plugin.Config.Bind("01 General", "Enabled", true, "").Value = false;

            Assert.Equal(new[] { "SpiceForests" }, Offered());
            Assert.Equal(new[] { "defeated_gdking", "defeated_dragon" }, Keys());
        }

        [Fact]
        public void DestroyRemovesThePatch()
        {
            Stock("SpicePlains", "defeated_goblinking");
            // After Destroy, an edit that would open SpicePlains must leave the game's key in
            // place.
            UnityEngine.Object.Destroy(_plugin);

            _plugin.Config.Bind("02 Spices", "SpicePlains", "", "").Value = "";

            Assert.Equal(new[] { "defeated_goblinking" }, Keys());
        }
    }
}
