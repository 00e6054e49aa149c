using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UI;

namespace EscapeSystem
{
    /// <summary>
    /// The close-up screen. Each close-up is an Up3DObj under this object, tagged by its
    /// GameObject name and inactive while closed. Opening one turns the sub camera on at the
    /// close-up's camera pose and the stage camera off, and shows the bottom bar's close button.
    /// Show stacks: Close returns to the close-up that was open before.
    /// </summary>
    public class UpScreenManager : MonoBehaviour
    {
        #region 変数

        /// <summary>
        /// Degrees per second that a full joystick tilt turns an Item view.
        /// </summary>
        [SerializeField]
        float rotatespeed = 180f;

        BaseGameManager manager;
        Action<string> show_event;
        Func<string, bool> close_event;
        Action<string> allclose_event;

        Dictionary<string, Up3DObj> upobjs = new Dictionary<string, Up3DObj>();
        Dictionary<string, Quaternion> init_rotations = new Dictionary<string, Quaternion>();

        /// <summary>
        /// Open close-ups, oldest first; the last one is on screen.
        /// </summary>
        List<string> opentags = new List<string>();

        bool iscoll;
        int showframe = -1;

        #endregion

        #region プロパティ値

        //上段が開いているかどうか
        public bool IsActive { get { return opentags.Count > 0; } }

        /// <summary>
        /// Tap lock: while true, InputEventTrigger sends no 3D taps. It also holds in the frame a
        /// close-up was shown, so the touch that opened it does not tap into it.
        /// </summary>
        public bool IsColl { get { return iscoll || Time.frameCount == showframe; } set { iscoll = value; } }

        string NowTag { get { return opentags.Count > 0 ? opentags[opentags.Count - 1] : null; } }

        UIToolBar ToolBar { get { return manager != null && manager.GetUIManager != null ? manager.GetUIManager.ToolBar : null; } }

        #endregion

        #region プロセス

        /// <summary>
        /// showevent runs after a close-up opens; closeevent runs before one closes and returning
        /// true keeps it open (the stage handled it); allcloseevent runs after the screen closed.
        /// </summary>
        public void Init(BaseGameManager _manager, Action<string> showevent, Func<string, bool> closeevent, Action<string> allcloseevent)
        {
            manager = _manager;
            show_event = showevent;
            close_event = closeevent;
            allclose_event = allcloseevent;

            upobjs.Clear();
            init_rotations.Clear();
            opentags.Clear();
            IsColl = false;

            foreach (Up3DObj upobj in GetComponentsInChildren<Up3DObj>(true))
            {
                if (upobjs.ContainsKey(upobj.Name))
                {
                    Debug.Log(upobj.Name + "------>上段オブジェクトの名前が重複しているよ！！！");
                    continue;
                }
                upobjs.Add(upobj.Name, upobj);
                init_rotations.Add(upobj.Name, upobj.LocalRotation);
                upobj.IsActive = false;
            }

            if (ToolBar != null)
                ToolBar.Bottombar.JoyStick.JoyStickEvent = ItemRotate;
        }

        /// <summary>
        /// Opens a close-up. The one on screen is hidden and kept, so Close returns to it; a tag
        /// that is already open below is returned to, closing the ones above it.
        /// </summary>
        public void Show(string upobjtag)
        {
            Up3DObj upobj = GetUpObj(upobjtag);
            if (upobj == null) return;

            int index = opentags.IndexOf(upobjtag);
            if (index < 0)
            {
                if (IsActive) upobjs[NowTag].IsActive = false;
                opentags.Add(upobjtag);
            }
            else
            {
                for (int i = opentags.Count - 1; i > index; i--)
                {
                    upobjs[opentags[i]].IsActive = false;
                    opentags.RemoveAt(i);
                }
            }
            ShowOpen(upobj);
        }

        /// <summary>
        /// Switches the close-up on screen to this one in place: Close does not return to the one
        /// it replaced.
        /// </summary>
        public void SelectShow(string upobjtag)
        {
            Up3DObj upobj = GetUpObj(upobjtag);
            if (upobj == null) return;

            if (IsActive)
            {
                upobjs[NowTag].IsActive = false;
                opentags.RemoveAt(opentags.Count - 1);
            }
            opentags.Remove(upobjtag);
            opentags.Add(upobjtag);
            ShowOpen(upobj);
        }

        /// <summary>
        /// Closes the close-up on screen unless the close event keeps it; the one below comes back,
        /// or the screen closes when none is left.
        /// </summary>
        public void Close()
        {
            if (!IsActive) return;

            string nowtag = NowTag;
            if (close_event != null && close_event(nowtag)) return;

            upobjs[nowtag].IsActive = false;
            opentags.RemoveAt(opentags.Count - 1);

            if (IsActive) Open(upobjs[NowTag]);
            else CloseScreen(nowtag);
        }

        /// <summary>
        /// Closes every open close-up and the screen.
        /// </summary>
        public void AllClose()
        {
            if (!IsActive) return;

            string nowtag = NowTag;
            opentags.ForEach(upobjtag => upobjs[upobjtag].IsActive = false);
            opentags.Clear();
            CloseScreen(nowtag);
        }

        public Up3DObj GetUpObj(string upobjtag)
        {
            Up3DObj upobj;
            if (upobjtag != null && upobjs.TryGetValue(upobjtag, out upobj)) return upobj;

            Debug.Log(upobjtag + "------>上段オブジェクトがないよ！！！");
            return null;
        }

        /// <summary>
        /// The Up3DObjEvent under that close-up (inactive ones included) whose eventtag matches.
        /// </summary>
        public Up3DObjEvent GetUpObjEvent(string upobjtag, string eventtag)
        {
            Up3DObj upobj = GetUpObj(upobjtag);
            if (upobj == null) return null;

            Up3DObjEvent upobjevent = upobj.GetComponentsInChildren<Up3DObjEvent>(true).FirstOrDefault(obj => obj.eventtag == eventtag);
            if (upobjevent == null)
                Debug.Log(upobjtag + "/" + eventtag + "------>上段イベントオブジェクトがないよ！！！");

            return upobjevent;
        }

        /// <summary>
        /// A component T on the event object (or below it) when eventtag is given, else anywhere in
        /// the close-up; inactive objects included.
        /// </summary>
        public T GetUpObjComponent<T>(string upobjtag, string eventtag = "") where T : Component
        {
            Component root = string.IsNullOrEmpty(eventtag) ? (Component)GetUpObj(upobjtag) : GetUpObjEvent(upobjtag, eventtag);
            if (root == null) return null;

            T component = root.GetComponentInChildren<T>(true);
            if (component == null)
                Debug.Log(upobjtag + "/" + eventtag + "/" + typeof(T).Name + "------>コンポーネントがないよ！！！");

            return component;
        }

        public void UpObjAnimationPlay(string upobjtag, int layer, string animaname)
        {
            Up3DObj upobj = GetUpObj(upobjtag);
            if (upobj != null) upobj.AnimationPlay(layer, animaname);
        }

        /// <summary>
        /// Plays the state from its start, so the layer jumps to that pose (the reset clips).
        /// </summary>
        public void UpObjAnimationReset(string upobjtag, int layer, string animaname)
        {
            Up3DObj upobj = GetUpObj(upobjtag);
            if (upobj != null) upobj.GetAnimator.Play(animaname, layer, 0f);
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// Show and SelectShow: an Item view starts from its first rotation, then the show event
        /// runs (so a stage may set its own pose there).
        /// </summary>
        void ShowOpen(Up3DObj upobj)
        {
            showframe = Time.frameCount;
            if (upobj.upobjtype == Up3DObj.UpObjType.Item)
                upobj.LocalRotation = init_rotations[upobj.Name];

            Open(upobj);

            if (show_event != null) show_event(upobj.Name);
        }

        /// <summary>
        /// Puts a close-up on screen: the sub camera takes the close-up's camera pose (set relative
        /// to the close-up, then kept in world space under its own parent).
        /// </summary>
        void Open(Up3DObj upobj)
        {
            upobj.IsActive = true;

            if (manager.GetCameraCon != null)
            {
                SubCamera subcamera = manager.GetCameraCon.GetSubCamera;
                Up3DObj.CameraData cameradata = upobj.GetCameraData;
                subcamera.Parent = upobj.CacheTransform;
                subcamera.LocalPosition = cameradata.GetPosition;
                subcamera.LocalRotation = cameradata.GetQuaternion;
                subcamera.FOV = cameradata.GetFOV;
                subcamera.Parent = manager.GetCameraCon.transform;

                subcamera.IsActive = true;
                manager.GetCameraCon.GetStageCamera.IsActive = false;
            }

            if (ToolBar != null)
            {
                ToolBar.Bottombar.UpClose.SetActive(false, true);
                ToolBar.JoyStickActive(upobj.upobjtype == Up3DObj.UpObjType.Item);
            }
        }

        /// <summary>
        /// Back to the room: stage camera on, sub camera off, close button and joystick hidden;
        /// then the all-close event with the tag that was on screen.
        /// </summary>
        void CloseScreen(string lasttag)
        {
            if (manager.GetCameraCon != null)
            {
                manager.GetCameraCon.GetSubCamera.IsActive = false;
                manager.GetCameraCon.GetStageCamera.IsActive = true;
            }

            if (ToolBar != null)
            {
                ToolBar.Bottombar.UpClose.SetActive(false, false);
                ToolBar.JoyStickActive(false);
            }

            if (allclose_event != null) allclose_event(lasttag);
        }

        /// <summary>
        /// Joystick tilt turns the Item view on screen: left/right about the world up axis, up/down
        /// about the world right axis.
        /// </summary>
        void ItemRotate(Vector2 axis)
        {
            if (!IsActive || IsColl) return;

            Up3DObj upobj = upobjs[NowTag];
            if (upobj.upobjtype != Up3DObj.UpObjType.Item) return;

            float step = rotatespeed * Time.deltaTime;
            upobj.CacheTransform.rotation = Quaternion.Euler(axis.y * step, -axis.x * step, 0f) * upobj.CacheTransform.rotation;
        }

        #endregion
    }
}
