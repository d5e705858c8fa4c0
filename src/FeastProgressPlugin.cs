/*
 * Changes which boss key each Kitchen Kit spice needs before a trader lists it, using config
 * entries bound at load. A Harmony prefix on Trader.GetAvailableItems calls ApplyKeys before each
 * list build, so config edits take effect on the next build. ApplyKeys rewrites the required
 * global key on matching trader items in place, and records the game's key per spice to restore
 * when Enabled is off. The shared spice table is filled in Awake before patching, so every patched
 * call finds it complete.
 */
using System.Collections.Generic;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace FeastProgress
{
    // Each Kitchen Kit spice the Bog Witch sells gets a config entry holding
    // the global key that must be set before the spice is offered. Empty key =
    // no check: the spice is sold from the start.
    [BepInPlugin(Guid, Name, Version)]
    public class FeastProgressPlugin : BaseUnityPlugin
    {
        public const string Guid = "velvalor.feastprogress";
        public const string Name = "FeastProgress";
        public const string Version = "0.1.0";

        /// <summary>
        /// Per-spice state: Key is the user's config entry, and Vanilla is null until ApplyKeys
        /// first meets that prefab on a trader.
        /// </summary>
        private sealed class Spice
        {
            public string Prefab;
            public ConfigEntry<string> Key;
            public string Vanilla;
        }

        /// <summary>
        /// Keyed by prefab GameObject name with case-sensitive ordinal matching, so a name that
        /// differs only in case is not treated as a spice.
        /// </summary>
        private static readonly Dictionary<string, Spice> _spices =
            new Dictionary<string, Spice>(System.StringComparer.Ordinal);
        private static ConfigEntry<bool> _enabled;

        private Harmony _harmony;

        private void Awake()
        {
            _enabled = Config.Bind("01 General", "Enabled", true,
                "Off: every spice comes with the boss the game ties it to.");

            BindSpice("SpiceForests", "defeated_gdking", "Meadows, Black Forest and Swamp feasts", "the Elder (defeated_gdking)");
            BindSpice("SpiceOceans", "defeated_serpent", "Ocean feast", "a sea serpent (defeated_serpent)");
            BindSpice("SpiceMountains", "defeated_bonemass", "Mountain feast", "Moder (defeated_dragon)");
            BindSpice("SpicePlains", "defeated_dragon", "Plains feast", "Yagluth (defeated_goblinking)");
            BindSpice("SpiceMistlands", "defeated_goblinking", "Mistlands feast", "the Queen (defeated_queen)");
            BindSpice("SpiceAshlands", "defeated_queen", "Ashlands feast", "Fader (defeated_fader)");
            BindSpice("SpiceDeepNorth", "defeated_fader", "Deep North feast", "the last Deep North boss (defeated_frozenking_p3)");

            _harmony = new Harmony(Guid);
            _harmony.PatchAll(typeof(FeastProgressPlugin).Assembly);
            Logger.LogInfo(Name + " " + Version + " loaded.");
        }

        private void BindSpice(string prefab, string key, string feasts, string vanilla)
        {
            // Assignment by index means a repeated prefab name replaces the earlier entry instead
            // of throwing.
            _spices[prefab] = new Spice
            {
                Prefab = prefab,
                Key = Config.Bind("02 Spices", prefab, key,
                    "Boss key after which the Bog Witch sells this spice (" + feasts + "). In the game: after " + vanilla + ". Keys: defeated_eikthyr, defeated_gdking, defeated_bonemass, defeated_dragon, defeated_goblinking, defeated_queen, defeated_fader, defeated_frozenking_p3, defeated_serpent. Empty: sold from the start.")
            };
        }

        // The game's own key is remembered the first time a spice is seen,
        // so switching the mod off restores it on the next list build.
        private static void ApplyKeys(Trader trader)
        {
            if (trader == null || trader.m_items == null)
                return;

            foreach (var item in trader.m_items)
            {
                if (item == null || item.m_prefab == null)
                    continue;
                if (!_spices.TryGetValue(item.m_prefab.gameObject.name, out Spice spice))
                    continue;

                // Recorded only once, before any change, so later calls never store the mod's own
                // key as the game's.
                if (spice.Vanilla == null)
                    spice.Vanilla = item.m_requiredGlobalKey ?? "";

                // Enabled: the config value with spaces trimmed and null turned into empty, so "
                // defeated_serpent " becomes "defeated_serpent". Disabled: the recorded game key.
                string wanted = _enabled.Value ? (spice.Key.Value ?? "").Trim() : spice.Vanilla;
                if (item.m_requiredGlobalKey != wanted)
                    item.m_requiredGlobalKey = wanted;
            }
        }

        [HarmonyPatch(typeof(Trader), "GetAvailableItems")]
        private static class Trader_GetAvailableItems_Patch
        {
            private static void Prefix(Trader __instance)
            {
                ApplyKeys(__instance);
            }
        }
        /// <summary>
        /// UnpatchSelf removes only the patches made under this plugin's Harmony id.
        /// </summary>
        private void OnDestroy()
        {
            if (_harmony != null)
                _harmony.UnpatchSelf();
        }
    }
}
