/*
 * Passes clicks on the clock object to the manager, which opens the "時計" up screen; Init must run
 * before Up.
 */
using EscapeSystem.ObjReferenceInterface;
using UnityEngine;

namespace EscapeSystem.ObjReference
{
    /// <summary>
	/// 時計用のMonoBehavior。
	/// オブジェへのイベント紐付け処理。
	/// </summary>
	public class Clock : MonoBehaviour, IReference
    {
        BaseGameManager manager;

        /// <summary>
        /// クラスの初期化。
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
        }

        public void InitFlag()
        {
        }

        #region 以下OnClickのイベント
        /// <summary>
        /// 上画面再生。
        /// </summary>
        public void Up()
        {
            manager.OnUpScreen("時計");
        }
        #endregion
    }
}
