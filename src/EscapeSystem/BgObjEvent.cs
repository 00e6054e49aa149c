/*
 * Marks a touchable part of a background view and carries its event tag, along with four delegate
 * lists that run on press, release, drag and release after a drag. Awake turns the serialized
 * 2D/3D choice into the numeric type. Init is called by BgObjGroup when it collects its
 * descendants; it moves the object onto a layer named after that choice and records the nearest
 * StageBackground above it. The Button methods only execute the matching delegate list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// Unity adds a BoxCollider2D together with this component and keeps one on the object while
    /// this component is present.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    [AddComponentMenu("EscapeSystem/BgObj/BgObjEvent")]
    public class BgObjEvent : MonoBehaviour, IObjEvent
    {
        #region BackGroundObject属性値

        public enum EventType
        {
            オブジェクト2D,
            オブジェクト3D
        }

        public enum ObjType
        {
            共通オブジェクト,
            固有オブジェクト
        }

        //イベント属性（2Dか3Dか）
        [HideInInspector, SerializeField]
        public EventType eventtype;

        //イベント属性タグ
        [HideInInspector, SerializeField]
        public ObjType objtype;

        #endregion

        #region 変数

        /// <summary>
        /// BgObjManager.GetBgObjEvent looks parts up by this value as an exact string.
        /// </summary>
        [SerializeField]
        string eventtag;

        [SerializeField]
        bool iseditor = true;

        [HideInInspector]
        public bool check;

        [HideInInspector]
        public List<EventDelegate> downevent = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> upevent = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> moveevent = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> movedevent = new List<EventDelegate>();

        GameObject cachegameobj;
        Transform cachetransform;

        #endregion

        #region プロパティ値

        public string GetEventTag
        {
            get
            {
                return eventtag;
            }
        }

        //タッチ属性
        public int type { get; set; }

        //GameObjectをキャッシュするため
        public GameObject CacheGameObject
        {
            get
            {
                // Caches the GameObject on first read. Unity's == null is also true for a
                // destroyed object, so a stale cache is refilled.
                if (cachegameobj == null)
                    cachegameobj = gameObject;

                return cachegameobj;
            }
        }

        public Transform CacheTransform
        {
            get
            {
                if (cachetransform == null)
                    cachetransform = transform;

                return cachetransform;
            }
        }

        //親の名前
        public string ParentName
        {
            get
            {
                // The fixed label is returned when Init found no StageBackground above this
                // object, or when Init has not run yet.
                return GetStageObject != null ? GetStageObject.Name : "グループ無し";
            }
        }

        //オブジェクト名
        public string ObjName
        {
            get
            {
                return CacheGameObject.name;
            }
        }

        //エディター起動かどうか
        public bool IsEditor
        {
            get
            {
                return iseditor;
            }
        }

        //自クラスが有効かどうか
        public bool IsActive
        {
            get
            {
                // Reads activeSelf, the object's own flag, so this can be true while a parent is
                // inactive.
                return CacheGameObject != null && CacheGameObject.activeSelf;
            }

            set
            {
                if (CacheGameObject != null)
                    CacheGameObject.SetActive(value);
            }
        }

        //元のステージオブジェクト
        public StageBackground GetStageObject { get; set; }

        #endregion

        #region プロセス

        void Awake()
        {
            // 0 for the 2D kind and 1 for the 3D kind. Later changes to eventtype are not copied
            // into type.
            type = eventtype == EventType.オブジェクト2D ? 0 : 1;
        }

        #region General

        //初期化
        public void Init()
        {
            string layername = eventtype == BgObjEvent.EventType.オブジェクト2D ? "Stage2DObj" : "Stage3DObj";

            // Both layer names must be defined in the project's layer settings for NameToLayer to
            // find them.
            CacheGameObject.layer = LayerMask.NameToLayer(layername);

            //元のステージオブジェクトを探す
            var stagelist = CacheGameObject.GetComponentsInParent<StageBackground>(true).ToList<StageBackground>();
            
            // With true, the search also covers inactive objects and starts at this object and
            // moves upward, so element 0 is the nearest StageBackground. If none is found,
            // GetStageObject keeps its previous value.
            if (stagelist.Count > 0)
            {
                GetStageObject = stagelist[0];
            }
        }
        #endregion

        #region Button(EventTrigger)

        //決定ボタンを押した時
        public void ButtonDown()
        {
            // Each Button method only runs its own list, so the four phases stay independent; an
            // event with an empty list has no effect here.
            EventDelegate.Execute(downevent);
        }

        //値の決定
        public void ButtonUp()
        {
            EventDelegate.Execute(upevent);
        }

        //ボタンを押してから動かした時
        public void ButtonMove()
        {
            EventDelegate.Execute(moveevent);
        }

        //ボタンを押して動かしてから離した時
        public void ButtonMoved()
        {
            EventDelegate.Execute(movedevent);
        }
        #endregion


        #endregion
    }
}
