/// <summary>
/// A record of a held item: the icon's sprite name and the item name.
/// </summary>
public class ItemInfo
{
	public string GetSpriteName { get; private set; }
	public string GetItemName { get; private set; }

	public ItemInfo(string spritename, string itemname)
	{
		GetSpriteName = spritename;
		GetItemName = itemname;
	}
}

/// <summary>
/// Item image names. Used as ToString() for ItemGet, so each name equals the sprite asset's name.
/// </summary>
public enum ItemName
{
	St04_item_Nipper_a,
	St04_item_Case_a,
	St05_item_MagCup_01_a,
	St05_item_MagCup_02_a,
	St05_item_Kettle_a,
	St06_item_Usagi_a,
	St07_item_Tablet_a,
	St07_item_Tablet_b,
	St08_item_Film_a,
}
