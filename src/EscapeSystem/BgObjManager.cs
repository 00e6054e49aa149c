/*
 * Collects every BgObjGroup below this object and switches which view is visible. The shown view's
 * GameObject is kept in nowobj, and its names in GetLocationName and GetBgName. Awake first builds
 * the group list, then groups views by location into id lists and picks a starting location, then
 * anchors the views; both later steps read the group list. Views are addressed by index into
 * grouplist (EventGroupActive, FirstEventGroupActive, GetStageTag) or by location and tag
 * (ActiveStage, GetBg). Init is a separate coroutine that swaps in downloaded sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    [AddComponentMenu("EscapeSystem/BgObj/Manager/BgObjManager")]
    public class BgObjManager : MonoBehaviour
    {
        /// <summary>
        /// Hit-test switch exposed through IsColl. While iscolllock is set, IsColl writes are
        /// ignored.
        /// </summary>
        bool iscoll;
        bool iscolllock;
        GameObject nowobj;
        #region プロパティ

        //ステージ内部配列
        [SerializeField]
        List<BgObjGroup> grouplist = new List<BgObjGroup>();

        /// <summary>
        /// For each location, holds the ids that InitLocation numbered, in ascending order.
        /// </summary>
        Dictionary<string, List<int>> locationlist = new Dictionary<string, List<int>>();
        #endregion

        #region プロパティ値

        //ステージ内部配列
        public List<BgObjGroup> GroupList
        {
            get
            {
                return grouplist;
            }
        }

        //ステージ内部配列の長さを取得
        public int GetGroupListCount
        {
            get
            {
                return grouplist.Count;
            }
        }

        //ロケーション別IDリストを優先度順に取得する。
        public Dictionary<string, List<int>> GetLocationList
        {
            get
            {
                return locationlist;
            }
        }


        #endregion
        //当たり判定管理（当たり判定がOFFになったら、全ての処理が止まる）
        public bool IsColl
        {
            get
            {
                return iscoll;
            }

            set
            {
                // Writes are dropped while the lock is on.
                if (!IsCollLock)
                    iscoll = value;
            }
        }

        public bool IsCollLock
        {
            get
            {
                return iscolllock;
            }

            set
            {
                iscolllock = value;

                // Setting the lock also copies its value into iscoll. Locking turns hit tests on
                // and holds them on; unlocking turns them off.
                iscoll = iscolllock;
            }
        }

        //現在のバックグラウンドオブジェクト名
        public string GetBgName { get; private set; }

        //現在のロケーション名
        public string GetLocationName { get; private set; }

        //初期化が終わっているかどうか
        public bool IsDone { get; private set; }
        
        void Awake()
        {
            //初期化処理
            EditorInit();

            // Must follow EditorInit, since the location lists are built from grouplist.
            InitLocation();
            
            // AnchorInit walks grouplist too, so it also has to come after EditorInit.
            AnchorInit();
        }

        //エディター初期化(プレイヤーの動的起動とかには、Initを使おう)
        public void EditorInit()
        {
            var thistransform = transform;

            //前の状態をリセット
            grouplist.Clear();

            //全ての子、孫以下のステージオブジェクトを格納する。
            foreach (var obj in MyExtention.GetAllChildren<Transform>(thistransform, true))
            {
                // AddList also calls Init on each group, so every group's event list is rebuilt
                // here as well.
                AddList(obj);
            }

            //最初の初期化はアクティブが有効の時だけ
            var firstgroup = grouplist.Where(bg => bg.IsActive).FirstOrDefault();
            // nowobj starts as the first group whose own active flag is on, or null if none is on.
            // Later switches hide this object before showing another.
            nowobj = firstgroup != null ? firstgroup.CacheGameObject : null;

        }

        //初期化
        public IEnumerator Init()
        {
            var cache = transform;

            // true includes inactive children, so sprites in hidden views are replaced as well.
            SpriteAssetChange[] spriteloads = cache.GetComponentsInChildren<SpriteAssetChange>(true);

            for (int i = 0; i < spriteloads.Length; i++)
            {
                spriteloads[i].SpriteAssetLoad();
            }

            // The loads above run synchronously; the single yield lets callers wait on this as a
            // coroutine.
            yield return null;
        }

        //Anchorを調整
        private void AnchorInit()
        {
            for(int i = 0; i < grouplist.Count; i++)
            {
                grouplist[i].AnchorInit();
            }
        }

        void AddList(Transform obj)
        {
            BgObjGroup groupobj = obj.GetComponent<BgObjGroup>();

            //eventがNULLではなく、既にリストにないオブジェクトだったら
            if (groupobj != null)
            {
                //初期化
                groupobj.Init();

                // Init runs even for a group that is already listed, so a repeated call still
                // refreshes its parts.
                if(!grouplist.Contains(groupobj))
                {
                    //ステージ内部配列に格納
                    grouplist.Add(groupobj);
                }

            }
        }


        #region ロケーション処理（obsolute）
        //場所ごとにIDを振り分け、リストにする
        void InitLocation()
        {
            //IDカウント
            var id = 0;

            //LINQで場所別にグルーピングします。
            var grouplist_childs = grouplist.GroupBy(g => g.Location).ToList();

            // Ids count up across groups in GroupBy order, and they equal grouplist indices only
            // when views of one location sit next to each other. For locations A, B, A the lists
            // are A:[0,1] and B:[2], although the second A is at index 2.
            foreach (var list in grouplist_childs)
            {
                List<int> idlist = new List<int>();

                foreach (var storelist in list)
                {
                    idlist.Add(id);

                    id++;
                }

                // GroupBy keys are distinct, so the else branch only replaces lists left over from
                // an earlier call.
                if (!locationlist.ContainsKey(list.Key))
                {
                    locationlist.Add(list.Key, idlist);
                }
                else
                {
                    locationlist[list.Key] = idlist;
                }
            }

            //最初の「ここはどこここはな行場所（Androidなら出発場所）」を決める。
            SetLocation(string.Empty);
        }

        #region LocationList関連

        //今の場所を格納する
        public List<int> GetLocations()
        {
            // If there are no groups, GetLocationName stays null and this lookup throws.
            return locationlist[GetLocationName];
        }

        //最大数量を返す
        public int GetLocationMaxID()
        {
            // The last id is also the largest, since ids are added in ascending order. GroupBy
            // never yields an empty group, so the list has at least one entry.
            int listcount = locationlist[GetLocationName].Count;
            return locationlist[GetLocationName][listcount - 1];
        }

        //最小数量を返す
        public int GetLocationMinID()
        {
            // The first id in the list, which is also the smallest.
            return locationlist[GetLocationName][0];
        }

        public int GetLocationID(int id)
        {
            // id is a position within the current location's list, not a grouplist index: for the
            // list [3,4,5], GetLocationID(1) returns 4.
            return locationlist[GetLocationName][id];
        }

        #endregion

        //場所を指定する
        public void SetLocation(string key)
        {
            //ディクショナリー内にKey値がなかったら
            if (!locationlist.ContainsKey(key))
            {
                // An empty key is the startup call from InitLocation and is not logged.
                if (!string.IsNullOrEmpty(key))
                    Debug.Log("[" + key + "]そんな場所はないよー！");

                // Falls back to the first key the dictionary enumerates. If the dictionary is
                // empty, GetLocationName keeps its old value.
                foreach (var bg in locationlist.Keys)
                {
                    GetLocationName = bg;
                    break;
                }

                return;
            }

            //nowlocationの格納
            GetLocationName = key;
        }

        #endregion

        #region 処理
        //現在見ているオブジェクトを返す
        public int NowStageID()
        {
            // Matches by GameObject reference. Returns 0 for the first view, and also when nowobj
            // is null or not in the list.
            for (int i = 0; i < grouplist.Count; i++)
            {
                if (nowobj != null && nowobj == grouplist[i].CacheGameObject)
                {
                    return i;
                }
            }

            return 0;
        }

        //指定したStageオブジェクトのみをActiveにし、他オブジェクトを全部OFFにする
        public void ActiveStage(string locationkey, string stagetag)
        {
            //現在見ているオブジェクトがあったら
            if (nowobj != null)
            {
                // Only the stored view is hidden here; the loop below sets every group's state.
                nowobj.SetActive(false);
            }

            for (int i = 0; i < grouplist.Count; i++)
            {
                //場所指定のフラグ
                bool ismatch = true;

                // An empty locationkey matches every location, so the one-argument form shows the
                // view with that tag.
                if (!string.IsNullOrEmpty(locationkey))
                    ismatch = grouplist[i].Location == locationkey;

                // The tag must match too, so with an empty locationkey every group with that tag
                // is shown, and nowobj ends on the last of them.
                ismatch &= grouplist[i].Tag == stagetag;

                // Every group is switched on or off, so any view left active before this call is
                // hidden too.
                grouplist[i].CacheGameObject.SetActive(ismatch);

                // If nothing matches, nowobj still refers to the old, now hidden, view and
                // GetLocationName keeps its value.
                if (ismatch)
                {
                    //現在見ているオブジェクトだったら格納する
                    nowobj = grouplist[i].CacheGameObject;

                    GetLocationName = grouplist[i].Location;

                    // Called to update GetBgName; the returned tag is discarded.
                    GetStageTag(i);
                }
            }
        }

        //ActiveStageの略式
        public void ActiveStage(string stagetag)
        {
            ActiveStage(string.Empty, stagetag);
        }

        //設定されたStageオブジェクトのみをActiveにし、他オブジェクトを全部OFFにする
        public void EventGroupActive(int id)
        {
            //現在見ているオブジェクトがあったら
            if (nowobj != null)
            {
                // If id is out of range, the exception below is caught and logged, nowobj keeps
                // the old object, and the old view is shown again at the end.
                nowobj.SetActive(false);
            }

            try
            {
                nowobj = grouplist[id].CacheGameObject;

                // GetBgName is built from the view's location, the literal の and its tag, and is
                // set only when the index is valid.
                GetBgName = PublicMethod.StringBuild(grouplist[id].Location, "の", grouplist[id].Tag);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            //現在見ているオブジェクトだったら
            if (nowobj != null)
            {
                //アクティブを入れる
                nowobj.SetActive(true);
            }
        }

        //最初のEventGroupActiveで格納
        public void FirstEventGroupActive(int id)
        {
            //アクティブがtrueの時は格納されません。
            foreach (var bg in grouplist)
            {
                // Hides every group, not only nowobj, so only the requested view stays active.
                if (bg.CacheGameObject.activeSelf)
                    bg.CacheGameObject.SetActive(false);
            }

            // The requested view is shown and stored, also when EditorInit already stored the view
            // that was active at startup.
            nowobj = grouplist[id].CacheGameObject;
            // Unlike EventGroupActive, a bad id throws here instead of being logged, and GetBgName
            // is not updated.
            nowobj.SetActive(true);
        }

        public GameObject GetBg(string locationname, string stagetag)
        {
            // Linear search on both location and tag. The first match wins, and null means no view
            // has both.
            for(int i = 0; i < grouplist.Count; i++)
            {
                if(grouplist[i].Location == locationname && grouplist[i].Tag == stagetag)
                {
                    return grouplist[i].CacheGameObject;
                }
            }

            return null;
        }

        public BgObjEvent GetBgObjEvent(string stagetag, string eventtag)
        {
            for (int j = 0; j < grouplist.Count; j++)
            {
                // Location is ignored here: this returns the first part with the event tag,
                // scanning groups with a matching Tag in grouplist order.
                if (grouplist[j].Tag == stagetag)
                {
                    for (int i = 0; i < grouplist[j].EventList.Count; i++)
                    {
                        BgObjEvent bgobj = grouplist[j].EventList[i];

                        if (bgobj.GetEventTag == eventtag)
                        {
                            return bgobj;
                        }
                    }
                }
            }

            return null;
        }

        public string GetStageTag(int id)
        {
            // Returned unchanged when id is out of range, since the exception is caught and only
            // logged.
            string thisstage = "バグです";
            
            try
            {
                thisstage = grouplist[id].Tag;

                GetBgName = PublicMethod.StringBuild(grouplist[id].Location, "の", grouplist[id].Tag);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return thisstage;
        }
        #endregion
    }
}
