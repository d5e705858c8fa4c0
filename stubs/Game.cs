// Plain stand-in for the game's trader and items: a trader offers the items whose required
// key is empty or set in the world.
using System.Collections.Generic;
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
}

public class Trader : MonoBehaviour
{
    public class TradeItem
    {
        public ItemDrop m_prefab;
        public string m_requiredGlobalKey;
    }

    public static readonly HashSet<string> GlobalKeys = new HashSet<string>();

    public List<TradeItem> m_items = new List<TradeItem>();

    public List<TradeItem> GetAvailableItems()
    {
        return m_items.FindAll(item => string.IsNullOrEmpty(item.m_requiredGlobalKey) || GlobalKeys.Contains(item.m_requiredGlobalKey));
    }
}
