using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// The root of one close-up (a child of UpScreenManager, tagged by its GameObject name). It
    /// carries the sub camera's pose for this view and plays its Animator; the clip's animation
    /// event comes back through OnAnimationEvent.
    /// </summary>
    [AddComponentMenu("EscapeSystem/UpObj/Up3DObj")]
    public class Up3DObj : BaseObject
    {
        #region 属性値

        public enum UpObjType
        {
            Obj,    //固定の向き
            Item    //ジョイスティックで回せるアイテム表示
        }

        /// <summary>
        /// Sub camera pose relative to an object: local position, local rotation (euler angles)
        /// and field of view.
        /// </summary>
        [System.Serializable]
        public class CameraData
        {
            [SerializeField]
            Vector3 position = new Vector3(0f, 0f, -10f);

            [SerializeField]
            Vector3 rotation = Vector3.zero;

            [SerializeField]
            float fov = 60f;

            public Vector3 GetPosition { get { return position; } }
            public Quaternion GetQuaternion { get { return Quaternion.Euler(rotation); } }
            public float GetFOV { get { return fov; } }
        }

        #endregion

        #region 変数

        /// <summary>
        /// Obj keeps the pose; Item is an item view that resets its rotation when shown and turns
        /// with the joystick.
        /// </summary>
        [SerializeField]
        public UpObjType upobjtype = UpObjType.Obj;

        /// <summary>
        /// Where UpScreenManager puts the sub camera, relative to this object, when it is shown.
        /// </summary>
        [SerializeField]
        CameraData cameradata = new CameraData();

        Animator animator;
        EventDelegate.Callback animation_event;

        #endregion

        #region プロパティ値

        public Animator GetAnimator
        {
            get
            {
                if (animator == null)
                    animator = GetComponent<Animator>();

                return animator;
            }
        }

        public CameraData GetCameraData { get { return cameradata; } }

        #endregion

        #region プロセス

        public void AnimationPlay(int layer, string animaname)
        {
            GetAnimator.Play(animaname, layer);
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

        #endregion
    }
}
