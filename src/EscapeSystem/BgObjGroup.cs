/*
 * Represents one view of a background. A location and tag identify the view, it can have a
 * background sprite, and it lists the BgObjEvent parts beneath it. Init rebuilds that list from
 * every descendant and initializes each part, so the hierarchy must be in place first.
 * BgObjManager calls Init and later AnchorInit, which centres each direct child that has a
 * tk2dCameraAnchor on the main camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    [AddComponentMenu("EscapeSystem/BgObj/BgObjGroup")]
    public class BgObjGroup : MonoBehaviour
    {
        /// <summary>
        /// _location and _tag together select this view in BgObjManager.ActiveStage and GetBg.
        /// Several groups may share one location.
        /// </summary>
        [SerializeField]
        string _location;

        [SerializeField]
        string _tag;

        [SerializeField]
        Transform background;
        SpriteRenderer background_sprite;

        GameObject cachegameobj;
        Transform cachetransform;

        [SerializeField, HideInInspector]
        List<BgObjEvent> list = new List<BgObjEvent>();

        [HideInInspector]
        public bool check;

        [HideInInspector]
        public bool parentcheck;

        public string Location
        {
            get
            {
                return _location;
            }
        }

        public string Tag
        {
            get
            {
                return _tag;
            }
        }

        public List<BgObjEvent> EventList
        {
            get
            {
                return list;
            }
        }

        public bool IsActive
        {
            get
            {
                return CacheGameObject.activeSelf;
            }
            set
            {
                CacheGameObject.SetActive(value);
            }
        }


        public GameObject CacheGameObject
        {
            get
            {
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

        //オブジェクト名
        public string ObjName
        {
            get
            {
                return CacheGameObject.name;
            }
        }

        public Transform BackGround
        {
            get
            {
                return background;
            }
        }
        
        public SpriteRenderer BackGroundSprite
        {
            get
            {
                // Fetched once on first read. The background field must already be set, in the
                // inspector or by BackGroundInit, before this is read.
                if (background_sprite == null)
                    background_sprite = background.GetComponent<SpriteRenderer>();
                
                return background_sprite;
            }
        }




        //BackGround格納
        [ContextMenu("BackGroundInit")]
        void BackGroundInit()
        {
            // Runs from the component's context menu and keeps an already assigned background.
            // Otherwise it takes the first direct child in name order that is tagged BackGround:
            // with children "b" and "a" both tagged, it picks "a".
            if (background == null)
            {
                // Iterating a Transform yields only its direct children, not grandchildren.
                foreach( var bg in  from Transform t in CacheTransform orderby t.name select t)
                {
                    if(bg.tag == "BackGround")
                    {
                        background = bg;
                        break;
                    }
                }
            }
        }

        #region General
        //初期化
        public void Init()
        {
            var thistransform = transform;

            // Cleared first, so a repeated Init drops parts that have left the hierarchy.
            list.Clear();

            //全ての子、孫以下のオブジェクトを格納する。
            foreach (var obj in MyExtention.GetAllChildren<Transform>(thistransform, true))
                AddList(obj);
        }

        public void AnchorInit()
        {
            // Only direct children are visited, sorted by name; children without a
            // tk2dCameraAnchor are skipped.
            foreach( var child in from Transform t in CacheTransform orderby t.name select t)
            {
                tk2dCameraAnchor anchor = child.GetComponent<tk2dCameraAnchor>();

                if(anchor != null)
                {
                    // Pins the child to the centre of the main camera with no pixel offset.
                    // ForceUpdateTransform then applies the change at once, instead of waiting for
                    // the anchor's own update.
                    anchor.AnchorCamera = Camera.main;
                    anchor.AnchorOffsetPixels = Vector2.zero;
                    anchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
                    anchor.ForceUpdateTransform();
                }
            }
        }
        
        void AddList(Transform obj)
        {
            // Objects without a BgObjEvent are ignored, and the Contains check keeps a part from
            // being initialized and added twice.
            BgObjEvent eventobj = obj.GetComponent<BgObjEvent>();

            //eventがNULLではなく、既にリストにないオブジェクトだったら
            if(eventobj!= null && !list.Contains(eventobj))
            {
                //初期化
                eventobj.Init();

                //ステージ内部配列に格納
                list.Add(eventobj);
            }
        }

        #endregion
    }
}
