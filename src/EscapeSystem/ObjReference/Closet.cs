/*
 * Opens the closet's up screens and toggles the open or closed animations of its top door and two
 * drawers. openflags keeps one bit per part, and AnimaSwitch flips that bit to choose between the
 * opening clip and "逆再生". UpTop and UpBottom reset the flags and the animation layers of the view
 * they open, so each view always starts closed. Init must supply the manager first.
 */
using System;
using EscapeSystem.ObjReferenceInterface;
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    /// <summary>
	/// クローゼット用のMonoBehavior。
	/// オブジェへのイベント紐付け処理。
	/// </summary>
	public class Closet : MonoBehaviour, IReference
    {
        /// <summary>
        /// Bit values 1, 2 and 4 let all three parts be open at the same time in one field.
        /// </summary>
        [Flags]
        enum OpenFlags
        {
            TopDoor = 1,
            TopDrawer = 2,
            BottomDrawer = 4
        }

        [EnumFlags, SerializeField]
        OpenFlags openflags;
        BaseGameManager manager;

        /// <summary>
        /// クラスの初期化。
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
        }

        /// <summary>
        /// アニメーションの再生フラグリセット。
        /// </summary>
        public void InitFlag()
        {
            // Clears every open bit, so the next click on each part plays its opening clip.
            openflags = 0;
        }

        void AnimationInit(string objtag, int layer, string animaname)
        {
            // Clears all bits, not only the bit for this part, because each view is reset as a
            // whole.
            openflags = 0;
            manager.GetUpScreen.UpObjAnimationReset(objtag, layer, animaname);
        }

        #region 以下OnClickのイベント
        /// <summary>
        /// 上画面再生。
        /// </summary>
        public void Up()
        {
            manager.OnUpScreen("クローゼット");
        }

        public void UpTop()
        {
            AnimationInit("クローゼットの扉", 0, "リセット上扉");
            manager.OnUpScreen("クローゼットの扉");
        }

        public void UpBottom()
        {
            AnimationInit("クローゼットの引き出し", 1, "リセット上引き出し");
            AnimationInit("クローゼットの引き出し", 2, "リセット下引き出し");
            manager.OnUpScreen("クローゼットの引き出し");
        }

        public void ClosetDoor()
        {
            AnimaSwitch(OpenFlags.TopDoor, "クローゼットの扉", 0, "上扉を開ける");
        }

        public void TopDrawer()
        {
            AnimaSwitch(OpenFlags.TopDrawer, "クローゼットの引き出し", 1, "下引き出し上を引く");
        }

        public void BottomDrawer()
        {
            AnimaSwitch(OpenFlags.BottomDrawer, "クローゼットの引き出し", 2, "下引き出し下を引く");
        }

        void AnimaSwitch(OpenFlags value, string upobjtag, int layer, string animaname)
        {
            // Example: the top drawer closed (bit 2 clear) sets bit 2 and opens it, and a second
            // click clears bit 2 and plays "逆再生" on layer 1.
            if (!openflags.HasFlag(value))
            {
                openflags |= value;
                manager.GetUpScreen.UpObjAnimationPlay(upobjtag, layer, animaname);
            }
            else
            {
                AudioController.Play("Door_Close");
                openflags &= ~value;
                manager.GetUpScreen.UpObjAnimationPlay(upobjtag, layer, "逆再生");
            }
        }
        #endregion
    }
}
