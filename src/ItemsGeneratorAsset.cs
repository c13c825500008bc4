/*
 * Picks item prefabs for new cells by weighted chance, skipping items on cooldown and falling back
 * to the default item when nothing is picked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[CreateAssetMenu(fileName = "ItemsGenerator", menuName = "Game/Create Items From Generator")]
public class ItemsGeneratorAsset : ScriptableObject
{
    public List<ItemGenerator> items;

    public ItemGenerator GetDefault() {
        return items.Find(x => x.IsDefault == true);
    }

    public ItemGenerator GetEmpty() {
        return items.Find(x => x.IsEmpty == true);
    }

    public ItemGenerator GetRandom()
    {
        ItemGenerator lastItem = GetDefault();
        ItemGenerator item = Tools.RandomChance(items.Where(x=>x.NoGenerationLineCount <= 0).ToList());
        if(item != null) {
            lastItem = item;
            if(lastItem.NoGenerationLineCount <= 0) {
                lastItem.NoGenerationLineCount = lastItem.NoGenerationLineCountMax;
            }
        }

        return lastItem;
    }

    public void UpdateNoGenerationLineCount() {
        for (int i = 0; i < items.Count; i++) {
            if(items[i].NoGenerationLineCount > 0) {
                items[i].NoGenerationLineCount--;
            }
        }
    }
}
