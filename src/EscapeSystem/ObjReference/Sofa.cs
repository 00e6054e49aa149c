/*
 * Lets the player raise and lower the two sofa cushions in the sofa close-up, playing clips on
 * layers 0 and 1 of the sofa object's Animator directly and keeping one raised bit per cushion.
 */
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    public class Sofa : MonoBehaviour, ObjReferenceInterface.IReference
    {
        [System.Serializable]
        private enum UpFlags
        {
            LEFT = 1 << 0,
            RIGHT = 1 << 1
        }
        [SerializeField, EnumFlags] private UpFlags upflags;
        private BaseGameManager manager;
        private Animator anima;
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            // The Animator is cached here, so the manager's close-up screen must already hold the
            // sofa object when Init runs; Up and both cushion methods rely on it.
            anima = manager.GetUpScreen.GetUpObj("ソファ").GetAnimator;
            upflags = default;
        }
        public void InitFlag() { upflags = default; }

        public void Up()
        {
            upflags = default;
            anima.Play("左クッションリセット", 0);
            anima.Play("右クッションリセット", 1);
            manager.OnUpScreen("ソファ");
        }

        public void LeftCushion()
        {
            AnimaSwitch(UpFlags.LEFT, 0, "左クッション上げる");
        }

        public void RightCushion()
        {
            AnimaSwitch(UpFlags.RIGHT, 1, "右クッション上げる");
        }

        private void AnimaSwitch(UpFlags value, int layer, string animaname)
        {
            // A clear bit means lowered: set it and play the raise clip; otherwise clear it and
            // play the reverse clip on the same layer.
            if (!upflags.HasFlag(value)) 
            { 
                upflags |= value;
                anima.Play(animaname, layer); 
            }
            else 
            { 
                upflags &= ~value;
                anima.Play("逆再生", layer); 
            }
        }
    }
}
