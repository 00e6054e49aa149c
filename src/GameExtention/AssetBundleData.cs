/*
 * A singleton that downloads sprite asset bundles once and serves the loaded sprites by bundle tag
 * or file name. AysncLoad starts a coroutine that sets the asset bundle manager's source path and
 * waits for its initialization. It then loads the sprites one by one and stores each under its
 * tag. For every abtags entry whose tag contains "sprite", it loads the asset named at the same
 * index of filenames. Lookups only see sprites that have finished loading. A DLProgressBar, if
 * assigned, is shown during loading, updated after each sprite and hidden at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using GameExtention;

namespace GameExtention
{
	public class AssetBundleData : Singleton<AssetBundleData> {
		[SerializeField]
		            private DLProgressBar dlprogressbar;
	
				            //データ格納用変数
				            Dictionary<string, Object> datas = new Dictionary<string, Object>();

				            //アセットバンドルタグ
				            [SerializeField,HideInInspector]
				            public List<string> abtags = new List<string> ();
				            //ファイル名
				            [SerializeField,HideInInspector]
				            public List<string> filenames = new List<string> ();
	
		            /// <summary>
		            /// Static and set only after the whole loop finishes, so a second ILoadAsset
		            /// call returns at once.
		            /// </summary>
		            public static bool IsLoaded{ get; private set;}
	
		            void Awake ()
		            {
				                    // The object is renamed and kept across scene loads only when
				                    // CheckInstance returns true.
				                    if (CheckInstance ()) {
						                            name = "AssetBundleData";
						                            DontDestroyOnLoad (gameObject);
				                    }
		            }
	
		            /// <summary>
		            /// Returns the running coroutine, so callers can yield on it until loading and
		            /// the bar's hiding are done.
		            /// </summary>
		            public static Coroutine AysncLoad ()
		            {
				                    return Instance._Init ();
		            }
	
		            public static Sprite GetSpriteAsset(string assettag,string filename)
		            {
				                  return  Instance._GetSpriteAsset(assettag, filename);
		            }

		            public static string GetSpriteAssetTag(string filename)
		            {
				                    return Instance._GetSpriteAssetTag (filename);
		            }
                
		            Coroutine _Init ()
		            {
				                    return StartCoroutine (IInit ());
		            }
	
		            IEnumerator IInit ()
		            {
				                    string bundleurl = PublicMethod.StringBuild ("http://asset-host.example/", "nightroom","/import/AssetBundles/");

				                    AssetBundleManager.SetSourceAssetBundleURL (bundleurl);
        
				                    var request = AssetBundleManager.Initialize ();
				                    // When Initialize returns null, nothing is loaded and IsLoaded
				                    // stays false.
				                    if (request != null) {
						
						                            yield return StartCoroutine (request);


						                            // Sprites are requested only after the manager's
						                            // initialization has finished.
						                            yield return StartCoroutine (ILoadAsset ());
				                    }
		            }

		            string _GetSpriteAssetTag (string filename)
		            {
				                    // Linear scan returning the tag of the first stored sprite
				                    // with this object name, or an empty string if none matches.
				                    // With duplicate names, the tag returned depends on dictionary
				                    // enumeration order.
				                    foreach (var assettag in datas.Keys) {
						                            Sprite data = datas [assettag] as Sprite;
                        
						                            if (data.name == filename)
							                            return assettag;
				                    }
				
				                    return string.Empty;
		            }
	
		            Sprite _GetSpriteAsset (string assettag, string filename)
		            {
				                    Sprite _sprite = null;
				
				                    // With a known tag, the stored sprite must also have the
				                    // requested name, or null is returned and the name logged.
				                    // With an unknown tag, every stored sprite is searched by name
				                    // instead.
				                    if (datas.ContainsKey (assettag)) {
						                            Sprite data = datas [assettag] as Sprite;
						                            if (data.name == filename) {
								                            _sprite = data;
						                            } else {
								                            Debug.Log ("[" + filename + "]----->このファイルはありません！");
						                            }
				                    } else {
						                            foreach (var key in datas.Keys) {
								                            Sprite data = datas [key] as Sprite;
                            
								                            if (data.name == filename)
									                            return data;
						                            }
				                    }
				
				                    return _sprite;
		            }
	
		            IEnumerator ILoadAsset ()
		            {
				                    // Without this guard, a second load would add the same tags
				                    // again and Dictionary.Add would throw.
				                    if (IsLoaded) {
						                            Debug.Log ("アセットバンドルの読み込みは既に終了しています。");
				                            
						                            yield break;
				                    }
				
				                    if (dlprogressbar != null) {
						                            dlprogressbar.IsActive = true;
				                    }
				
				                    // filenames is read at the same index as abtags, so both lists
				                    // must have the same length and order.
				                    int maxcount = abtags.Count;
					
				                    for (int i = 0; i < maxcount; i++) {
						
						                            // Skipped entries still count toward maxcount. With
						                            // 3 tags where only the last is not a sprite, the
						                            // final update uses i = 1 and the bar stops at 0.5.
						                            if (abtags [i].Contains ("sprite")) {
								
								                            var request = AssetBundleManager.LoadAssetAsync (abtags [i], filenames [i], typeof(Sprite));
								                            // A null request ends the whole load, so later
								                            // entries are not loaded and IsLoaded stays false.
								                            if (request == null) {
										                            Debug.LogError ("アセットバンドルタグ[" + abtags [i] + "]/ファイル名[" + filenames [i] + "]が読み込めませんでした！");
										                            yield break;
								                            }
						
								                            yield return StartCoroutine (request);
						
								                            var sprite = request.GetAsset<Sprite> ();		
								
								                            Debug.Log ("sprite---->" + sprite.name);
								
								                            // Add throws on a repeated key, so every sprite
								                            // entry in abtags needs its own tag.
								                            datas.Add (abtags [i], sprite);
								
								                            yield return null;
								
								                            if (dlprogressbar != null) {
										                            dlprogressbar.ProgressUpdate (i, maxcount);
								                            }
						                            }
						
				                    }	
				
				                    // Set before the bar is hidden, so lookups can start while the
				                    // bar is still visible.
				                    IsLoaded = true;	
				
				                    if (dlprogressbar != null) {
						                            // Yields the bar's coroutine, so callers waiting on
						                            // AysncLoad resume only after waittime has passed
						                            // and the bar is hidden.
						                            yield return dlprogressbar.ProgressEnd ();
				                    }
		            }
	}
}
