using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button logic used to add a random item using the specified equipment.
/// Used in the Equipment Manager example script to add random items.
/// </summary>
/// 
[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Only the first database's items are drawn from.
		List<InvBaseItem> items = InvDatabase.list[0].items;

		if (items.Count == 0) return;

		int q = 12;

		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// The item's index in that list is used as its id.
		InvGameItem item = new InvGameItem(index, baseItem);

		// Integer range excludes 12, so quality is 0..11.
		item.quality = (InvGameItem.Quality)Random.Range(0, q);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
