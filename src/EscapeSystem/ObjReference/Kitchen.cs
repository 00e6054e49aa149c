/*
 * Tracks which of the kitchen's seven doors and drawers are open and drives their animations on
 * the manager's close-up screen. Each Up method clears the open state, rewinds the animation
 * layers of the pieces on one close-up view and then shows that view. Each toggle method flips one
 * piece's bit and plays its open or close clip on that piece's layer. Init must run before any
 * other call, since every method goes through the stored manager.
 */
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    public class Kitchen : MonoBehaviour, ObjReferenceInterface.IReference
    {
        /// <summary>
        /// Each piece owns one bit, but bit order does not follow the animation layers: TopDrawer
        /// is bit 1 on layer 1, while TopLeftDoor is bit 2 on layer 5.
        /// </summary>
        [System.FlagsAttribute]
        private enum OpenFlags
        {
            BottomLeftDoor = 1 << 0,
            TopDrawer = 1 << 1,
            TopLeftDoor = 1 << 2,
            TopRightDoor = 1 << 3,
            MiddleDrawer = 1 << 4,
            BottomDrawer = 1 << 5,
            BottomRightDoor = 1 << 6
        }
        private OpenFlags openflags;
        private BaseGameManager manager;
        public void Init(BaseGameManager _manager) { manager = _manager; }
        public void InitFlag() { openflags = default; }

        /// <summary>
        /// Clears the whole flag set, not only the piece on the given layer, so after any view
        /// opens every piece counts as closed. The pieces shown are rewound here too, so their bits
        /// and clips agree.
        /// </summary>
        private void AnimationInit(string objtag, int layer, string animaname)
        {
            openflags = default;
            manager.GetUpScreen.UpObjAnimationReset(objtag, layer, animaname);
        }
        public void UpLeft()
        {
            AnimationInit("キッチン左", 0, "リセット左下");
            manager.OnUpScreen("キッチン左");
        }
        public void UpCenter()
        {
            // Layers 1 to 3 hold the three drawers; each call clears the flags again, which
            // changes nothing after the first.
            AnimationInit("キッチン中央", 1, "リセット上段");
            AnimationInit("キッチン中央", 2, "リセット中段");
            AnimationInit("キッチン中央", 3, "リセット下段");
            manager.OnUpScreen("キッチン中央");
        }

        public void UpRight()
        {
            AnimationInit("キッチン右", 4, "リセット右下");
            manager.OnUpScreen("キッチン右");
        }

        public void UpTop()
        {
            AnimationInit("キッチン上", 5, "リセット左上");
            AnimationInit("キッチン上", 6, "リセット右上");
            manager.OnUpScreen("キッチン上");
        }

        public void LeftDoor()
        {
            // A set bit means open: XOR removes it and the close clip plays; otherwise the bit is
            // added and the open clip plays. The other toggles follow this pattern with their own
            // bit, tag and layer.
            if (openflags.HasFlag(OpenFlags.BottomLeftDoor)) { openflags ^= OpenFlags.BottomLeftDoor; manager.GetUpScreen.UpObjAnimationPlay("キッチン左", 0, "左下の扉を閉じる"); }
            else { openflags |= OpenFlags.BottomLeftDoor; manager.GetUpScreen.UpObjAnimationPlay("キッチン左", 0, "左下の扉を開ける"); }
        }

        public void TopDrawer()
        {
            if (openflags.HasFlag(OpenFlags.TopDrawer)) { openflags ^= OpenFlags.TopDrawer; manager.GetUpScreen.UpObjAnimationPlay("キッチン中央", 1, "上段引き出し閉じる"); }
            else { openflags |= OpenFlags.TopDrawer; manager.GetUpScreen.UpObjAnimationPlay("キッチン中央", 1, "上段引き出し開ける"); }
        }

        public void MiddleDrawer()
        {
            if (openflags.HasFlag(OpenFlags.MiddleDrawer)) { openflags ^= OpenFlags.MiddleDrawer; manager.GetUpScreen.UpObjAnimationPlay("キッチン中央", 2, "中段引き出し閉じる"); }
            else { openflags |= OpenFlags.MiddleDrawer; manager.GetUpScreen.UpObjAnimationPlay("キッチン中央", 2, "中段引き出し開ける"); }
        }

        public void BottomDrawer()
        {
            if (openflags.HasFlag(OpenFlags.BottomDrawer)) { openflags ^= OpenFlags.BottomDrawer; manager.GetUpScreen.UpObjAnimationPlay("キッチン中央", 3, "下段引き出し閉じる"); }
            else { openflags |= OpenFlags.BottomDrawer; manager.GetUpScreen.UpObjAnimationPlay("キッチン中央", 3, "下段引き出し開ける"); }
        }

        public void RightDoor()
        {
            if (openflags.HasFlag(OpenFlags.BottomRightDoor)) { openflags ^= OpenFlags.BottomRightDoor; manager.GetUpScreen.UpObjAnimationPlay("キッチン右", 4, "右下の扉閉じる"); }
            else { openflags |= OpenFlags.BottomRightDoor; manager.GetUpScreen.UpObjAnimationPlay("キッチン右", 4, "右下の扉開ける"); }
        }

        public void TopLeft()
        {
            if (openflags.HasFlag(OpenFlags.TopLeftDoor)) { openflags ^= OpenFlags.TopLeftDoor; manager.GetUpScreen.UpObjAnimationPlay("キッチン上", 5, "上左の扉を閉じる"); }
            else { openflags |= OpenFlags.TopLeftDoor; manager.GetUpScreen.UpObjAnimationPlay("キッチン上", 5, "上左の扉を開ける"); }
        }

        public void TopRight()
        {
            // Only this door plays the closing sound, and only when it closes.
            if (openflags.HasFlag(OpenFlags.TopRightDoor)) { openflags ^= OpenFlags.TopRightDoor; AudioController.Play("Door_Close"); manager.GetUpScreen.UpObjAnimationPlay("キッチン上", 6, "上右の扉を閉じる"); }
            else { openflags |= OpenFlags.TopRightDoor; manager.GetUpScreen.UpObjAnimationPlay("キッチン上", 6, "上右の扉を開ける"); }
        }
    }
}
