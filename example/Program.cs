// Does the host's part: loads the plug-in, stocks the Bog Witch, prints what she sells.
using System;
using System.Linq;
using FeastProgress;
using UnityEngine;

// AddComponent calls the component's Awake here, as Unity does on load.
var plugin = new GameObject("BepInEx").AddComponent<FeastProgressPlugin>();
var trader = new GameObject("BogWitch").AddComponent<Trader>();
// Prefab names and their required keys in pairs; Candle's empty key keeps it always on offer.
string[] stock = { "SpiceForests", "defeated_gdking", "SpiceOceans", "defeated_serpent", "SpiceMountains", "defeated_dragon", "SpicePlains", "defeated_goblinking",
    "SpiceMistlands", "defeated_queen", "SpiceAshlands", "defeated_fader", "SpiceDeepNorth", "defeated_frozenking_p3", "Candle", "" };
for (int i = 0; i < stock.Length; i += 2)
    trader.m_items.Add(new Trader.TradeItem { m_prefab = new GameObject(stock[i]).AddComponent<ItemDrop>(), m_requiredGlobalKey = stock[i + 1] });

// An argument without '=' sets a world key, such as defeated_dragon; Name=key sets that spice's
// config entry, such as SpicePlains=defeated_eikthyr.
foreach (string arg in args)
{
    int split = arg.IndexOf('=');
    if (split < 0)
        Trader.GlobalKeys.Add(arg);
    else
        plugin.Config.Bind("02 Spices", arg.Substring(0, split), "", "").Value = arg.Substring(split + 1);
}

Console.WriteLine("On: " + Offered());
// The same trader is listed again with Enabled false, so the two offers can be compared.
plugin.Config.Bind("01 General", "Enabled", true, "").Value = false;
Console.WriteLine("Off: " + Offered());
// Destroy calls the plug-in's OnDestroy, if it has one, as Unity would at shutdown.
UnityEngine.Object.Destroy(plugin);

string Offered() => string.Join(" ", trader.GetAvailableItems().Select(item => item.m_prefab.gameObject.name));
