/*
 * Replaces a SpriteRenderer's sprite with one loaded by AssetBundleData. This happens on Start
 * when auto_index is 1, or when BgObjManager.Init calls SpriteAssetLoad.
 */
using UnityEngine;

namespace GameExtention
{
	public class SpriteAssetChange : MonoBehaviour {
		[SerializeField]
		SpriteRenderer render;
		//アセットバンドルレベル
		[SerializeField]
		string assetlevel;
	
		//ポップアップでのアセットバンドルタグ
		[SerializeField]
		int abtag_popup;
		//ファイル名
		[SerializeField]
		string filename;
	
		//ポップアップアセットバンドルタグを使うかどうか
		[SerializeField]
		int popup_index;

		//起動時にアセットをロードするかどうか
		[SerializeField]
		int auto_index;
		// Use this for initialization
		void Start () {
	
			if(auto_index == 1)
			{
				SpriteAssetLoad();
			}
		}
	
		#region 
		//キャッシュ初期化
		public void Cache()
		{
			render = gameObject.GetComponent<SpriteRenderer>();
		}

		//スプライトの変更
		public void SpriteAssetLoad()
		{
			if(render == null)
				render = gameObject.GetComponent<SpriteRenderer>();
	
			//アセットバンドル名
			string assetname = filename;
	
			//アセットバンドルタグ
			string assettag = PublicMethod.StringBuild("sprite/",assetlevel);
	
			// With popup_index 0, the name comes from the renderer's current sprite instead of
			// filename, so the renderer must already hold a sprite.
			if(popup_index == 0)
			{
				if(render!=null)
					assetname = render.sprite.name;
			}//if(popup_index == 0)
	
			// A tag found by file name overrides the one built from assetlevel. The built tag is
			// used only when no loaded sprite has that name.
			string tag = AssetBundleData.GetSpriteAssetTag(assetname);
				
			if(!string.IsNullOrEmpty(tag))
			{
				assettag = tag;
			}
		
			Debug.Log("assetname----->"+assetname+"/assetbundle_name----->"+assettag);
	
			Sprite sprite = AssetBundleData.GetSpriteAsset(assettag,assetname);
			
			Debug.Log("render----->"+render+"/dlsprite---->"+sprite);
	
			// If no sprite was found, the renderer keeps its current sprite.
			if(render != null && sprite != null)
			{
				render.sprite = sprite;
	
				Debug.Log("差し替え完了！");
			}
		}
		#endregion
	}
}
