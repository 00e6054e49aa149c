using System.Collections.Generic;
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// A tappable object inside a close-up, the 3D counterpart of BgObjEvent: its touch phases run
    /// the EventDelegate lists set in the inspector while IsColl is true. UpScreenManager finds it
    /// by eventtag under its Up3DObj.
    /// </summary>
    [AddComponentMenu("EscapeSystem/UpObj/Up3DObjEvent")]
    public class Up3DObjEvent : BaseObject, IObjEvent
    {
        #region 変数

        /// <summary>
        /// Key that GetUpObjEvent uses to find this object within its close-up.
        /// </summary>
        [SerializeField]
        public string eventtag;

        /// <summary>
        /// Touch type: 1 = 3D, ObjType.Flame for frames.
        /// </summary>
        [SerializeField]
        int objtype = 1;

        [HideInInspector]
        public List<EventDelegate> downevent = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> upevent = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> moveevent = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> movedevent = new List<EventDelegate>();

        bool iscoll = true;
        Collider coll;
        Animator animator;
        EventDelegate.Callback animation_event;

        #endregion

        #region プロパティ値

        //タッチ属性
        public int type { get { return objtype; } }

        //オブジェクト名
        public string ObjName { get { return CacheGameObject.name; } }

        /// <summary>
        /// True = tappable. While false the touch phases run nothing (the collider stays as it is).
        /// </summary>
        public bool IsColl
        {
            get { return iscoll; }
            set { iscoll = value; }
        }

        public Collider GetColl
        {
            get
            {
                if (coll == null)
                    coll = GetComponent<Collider>();

                return coll;
            }
        }

        #endregion

        #region プロセス

        public void AnimationPlay(int layer, string animaname)
        {
            if (animator == null)
                animator = GetComponent<Animator>();

            animator.Play(animaname, layer);
        }

        /// <summary>
        /// Sets (replaces) the callback that this object's animation events run.
        /// </summary>
        public void SetAnimationEvent(EventDelegate.Callback callback)
        {
            animation_event = callback;
        }

        //アニメーションイベント受け取り
        public void OnAnimationEvent()
        {
            if (animation_event != null)
                animation_event();
        }

        #region Button(EventTrigger)

        public void ButtonDown()
        {
            if (IsColl) EventDelegate.Execute(downevent);
        }

        public void ButtonUp()
        {
            if (IsColl) EventDelegate.Execute(upevent);
        }

        public void ButtonMove()
        {
            if (IsColl) EventDelegate.Execute(moveevent);
        }

        public void ButtonMoved()
        {
            if (IsColl) EventDelegate.Execute(movedevent);
        }

        #endregion

        #endregion
    }
}
