/*
 * Links the escape door's background animation to the stage clear. Init finds the animated door in
 * background "05" and caches its collider. It also registers AnimationEnd with the door's
 * animation end event. When the opening animation finishes, the clear stage is activated and the
 * stage clear UI event starts.
 */
using UnityEngine;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference
{
    /// <summary>
	/// 脱出ドア用のMonoBehavior。
	/// オブジェへのイベント紐付け処理。
	/// </summary>
	public class EscapeDoor : MonoBehaviour, IReference
    {
        BaseGameManager manager;
        Animator anima;
        BoxCollider2D coll2d;
        AddEventDelegate addevent;

        /// <summary>
        /// Turns the door's click collider on or off, and needs Init to have run first.
        /// </summary>
        public bool IsColl2D
        {
            get { return coll2d.enabled; }
            set { coll2d.enabled = value; }
        }

        /// <summary>
        /// クラスの初期化。
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            // The background object must carry an Animator, a BoxCollider2D and an
            // AddEventDelegate, or the next lines fail.
            anima = manager.GetBgObj.GetBgObjEvent("05", "脱出ドア").GetComponent<Animator>();
            coll2d = anima.gameObject.GetComponent<BoxCollider2D>();
            addevent = anima.GetComponent<AddEventDelegate>();
            addevent.AddEvent(AnimationEnd);
        }

        public void InitFlag()
        {
        }

        public void Open(bool isfirst = true)
        {
            // Plays the full opening clip on the first call, or "途中からドア開く" when the door is
            // already half open.
            anima.Play(isfirst ? "ドア開く" : "途中からドア開く");
        }

        public void SetHalfOpen()
        {
            anima.Play("半開き");
        }

        void AnimationEnd()
        {
            manager.GetBgObj.ActiveStage("ステージクリア", "09");
            manager.GetUIManager.GetStageClear.EventStart();
        }
    }
}
