/*
 * Toggles the freezer and fridge doors in the refrigerator close-up, keeping one open bit per door
 * and playing clips on layer 0 for the freezer and layer 1 for the fridge.
 */
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    public class Refrigerator : MonoBehaviour, ObjReferenceInterface.IReference
    {
        [System.FlagsAttribute]
        private enum OpenFlags
        {
            Fridge = 1 << 0,
            Freezer = 1 << 1
        }
        private OpenFlags openflags;
        private BaseGameManager manager;
        public void Init(BaseGameManager _manager) { manager = _manager; }
        public void InitFlag() { openflags = default; }

        public void Up()
        {
            // Clears both door bits but rewinds only layer 0 before showing the view.
            openflags = default;
            manager.GetUpScreen.UpObjAnimationReset("冷蔵庫", 0, "リセット");
            manager.OnUpScreen("冷蔵庫");
        }

        public void FreezerDoor()
        {
            AnimaSwitch(OpenFlags.Freezer, "冷蔵庫", 0, "上の扉を開ける");
        }

        public void FridgeDoor()
        {
            AnimaSwitch(OpenFlags.Fridge, "冷蔵庫", 1, "下の扉を開ける");
        }

        private void AnimaSwitch(OpenFlags value, string upobjtag, int layer, string animaname)
        {
            // Closing plays the door sound and the shared reverse clip on that door's layer;
            // opening sets the bit and plays the door's own clip.
            if (openflags.HasFlag(value))
            {
                AudioController.Play("Door_Close");
                openflags &= ~value;
                manager.GetUpScreen.UpObjAnimationPlay(upobjtag, layer, "逆再生");
            }
            else
            {
                openflags |= value;
                manager.GetUpScreen.UpObjAnimationPlay(upobjtag, layer, animaname);
            }
        }
    }
}
