using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameExtention;

/// <summary>
/// The item bar. Held items are slots of the UIGrid under this object, in pickup order, each built
/// from the slot prefab and named after its item. The session flag under the item name marks that
/// it is held; BaseGameManager clears every flag when the stage ends.
/// </summary>
public class ItemManager : BaseObject
{
	/*
	 * SerializeField vars and methods
	 */
	#region SerializeField vars and methods
	// アイテム枠のプレハブ（子にUI2DSprite、タップ用のCollider2D）.
	[SerializeField]
	private GameObject slotprefab;

	// Selection frame. Optional; it must not be a child of the grid, or Reposition lays it out as a slot.
	[SerializeField]
	private GameObject selectframe;
	#endregion

	/*
	 * public vars and methods
	 */
	#region public vars and methods
	/// <summary>
	/// 所持アイテム名（取得順）.
	/// </summary>
	public List<string> GetItemNames { get { return items.Select(item => item.info.GetItemName).ToList(); } }

	/// <summary>
	/// The selected item's name. Empty while nothing is selected.
	/// </summary>
	public string SelectItem { get; private set; }

	/// <summary>
	/// Initialization. Starts with no selection and the slot taps enabled.
	/// </summary>
	public void Init(BaseGameManager _manager)
	{
		manager = _manager;
		Select(string.Empty);
		IsItemColl(true);
	}

	/// <summary>
	/// Item pickup. An item already held under this name keeps its slot and only changes its icon.
	/// With isshow the new item becomes the selected one in the bar; the stages open its close-up
	/// themselves.
	/// </summary>
	public void ItemGet(string spritename, string itemname, bool isshow = false)
	{
		ItemSlot item = Find(itemname);
		if (item == null)
		{
			item = new ItemSlot();
			item.slot = NGUITools.AddChild(CacheGrid.gameObject, slotprefab);
			item.slot.name = itemname;
			items.Add(item);
			SetColl(item.slot);
			CacheGrid.Reposition();
		}
		item.info = new ItemInfo(spritename, itemname);
		// A sprite missing from the asset bundles leaves the slot blank.
		item.slot.GetComponentInChildren<UI2DSprite>(true).sprite2D =
			AssetBundleData.GetSpriteAsset(AssetBundleData.GetSpriteAssetTag(spritename), spritename);

		Session.SetBoolean(itemname, true);
		if (isshow) Select(itemname);
	}
	public void ItemGet(List<ItemInfo> iteminfos, bool isshow = false)
	{
		iteminfos.ForEach(info => ItemGet(info.GetSpriteName, info.GetItemName, isshow));
	}

	/// <summary>
	/// Item use. Each named item leaves the bar and is no longer held; a name not held only
	/// clears its flag.
	/// </summary>
	public void ItemUsed(params string[] itemnames)
	{
		foreach (string itemname in itemnames)
		{
			Session.SetBoolean(itemname, false);
			ItemSlot item = Find(itemname);
			if (item == null) continue;

			if (SelectItem == itemname) Select(string.Empty);
			items.Remove(item);
			// Detached first, so the Reposition below no longer counts it before Destroy takes
			// effect.
			item.slot.transform.parent = null;
			Destroy(item.slot);
		}
		CacheGrid.Reposition();
	}
	public void ItemUsed(List<ItemInfo> iteminfos)
	{
		ItemUsed(iteminfos.Select(info => info.GetItemName).ToArray());
	}

	/// <summary>
	/// Returns a used item to its slot. The item stays held and in its slot (stage 02 cuts three eggs with
	/// the one knife, stage 08 places the film again); only its selection ends.
	/// </summary>
	public void ItemUsedToFrame(string itemname)
	{
		if (SelectItem == itemname) Select(string.Empty);
	}

	/// <summary>
	/// Whether the item slots take taps. Applied to the colliders of every slot, present and future.
	/// </summary>
	public void IsItemColl(bool iscoll)
	{
		this.iscoll = iscoll;
		items.ForEach(item => SetColl(item.slot));
	}

	/// <summary>
	/// Item slot tap (called by the scene's wiring). Selects the item and opens its close-up.
	/// </summary>
	public void OnItem(GameObject slot)
	{
		if (!iscoll) return;
		ItemSlot item = items.Find(i => i.slot == slot);
		if (item == null) return;

		Select(item.info.GetItemName);
		manager.GetUpScreen.Show(item.info.GetItemName);
	}
	#endregion

	/*
	 * protected vars and methods
	 */
	#region protected vars and methods
	private class ItemSlot
	{
		public ItemInfo info;
		public GameObject slot;
	}

	private BaseGameManager manager;
	private UIGrid grid;
	private bool iscoll = true;
	private List<ItemSlot> items = new List<ItemSlot>();

	private UIGrid CacheGrid
	{
		get
		{
			if (grid == null)
				grid = GetComponentInChildren<UIGrid>(true);
			return grid;
		}
	}

	private ItemSlot Find(string itemname)
	{
		return items.Find(item => item.info.GetItemName == itemname);
	}

	private void SetColl(GameObject slot)
	{
		foreach (Collider2D coll in slot.GetComponentsInChildren<Collider2D>(true))
			coll.enabled = iscoll;
	}

	/// <summary>
	/// The frame sits on the selected slot; an empty name hides it.
	/// </summary>
	private void Select(string itemname)
	{
		ItemSlot item = Find(itemname);
		SelectItem = item != null ? itemname : string.Empty;
		if (selectframe == null) return;

		selectframe.transform.parent = item != null ? item.slot.transform : CacheTransform;
		selectframe.transform.localPosition = Vector3.zero;
		selectframe.SetActive(item != null);
	}
	#endregion
}
