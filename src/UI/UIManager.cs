/*
 * Acts as the hub for the UI hierarchy. Awake finds the camera, toolbar, menu and stage-clear
 * components among the children. Init then initializes every active IUIObject child with the game
 * manager, and wires the toolbar and menu buttons to manager and stage-clear callbacks. Init
 * depends on Awake having found ToolBar, GetMenu and GetStageClear, because SetEvent dereferences
 * them.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace UI {
    public class UIManager : MonoBehaviour {
        public UICamera GetUICamera { get; private set; }
        public UIToolBar ToolBar { get; private set; }
        public UIMenu GetMenu { get; private set; }
        public UIStageClear GetStageClear { get; private set; }

        [Button("Cache", "コライダーを全てキャッシュ")]
        public int cachebutton;

        [SerializeField]
        private List<Collider2D> coll2ds = new List<Collider2D>();

        private void Cache() {
            // Passing true includes inactive children, so colliders on hidden panels are toggled
            // too.
            coll2ds = GetComponentsInChildren<Collider2D>(true).ToList();
        }

        private void Awake() {
            if (GetUICamera == null) {
                GetUICamera = GetComponentInChildren<UICamera>();
            }

            if (ToolBar == null) {
                ToolBar = GetComponentInChildren<UIToolBar>();
            }

            if (GetMenu == null) {
                GetMenu = GetComponentInChildren<UIMenu>();
            }

            if(GetStageClear == null) {
                GetStageClear = GetComponentInChildren<UIStageClear>();
            }
        }

        // 初期化処理
        public void Init(BaseGameManager manager) {
            // Without the includeInactive flag, IUIObject components on inactive objects are not
            // initialized here.
            var objs = GetComponentsInChildren<IUIObject>().ToList();
            objs.ForEach(item => item.Init(manager));
            SetEvent(manager);
        }

        // ボタンイベント各種
        private void SetEvent(BaseGameManager manager) {
            // ボトムバー
            ToolBar.Bottombar.LeftArrow.SetEvent(manager.StageLeftMove);
            ToolBar.Bottombar.RightArrow.SetEvent(manager.StageRightMove);
            ToolBar.Bottombar.UpClose.SetEvent(manager.UpScreenClose);

            // トップバー
            ToolBar.Topbar.Home.SetEvent(() => { GetMenu.OnMenu(); ToolBar.IsToolBarActive(ToolBarType.All, false); });
            ToolBar.Topbar.Select.SetEvent(GetStageClear.OnSelect);

            // メニュー
            GetMenu.SetHomeEvent(GetStageClear.OnHome);
            GetMenu.SetSelectEvent(GetStageClear.OnSelect);
            GetMenu.SetBackEvent(() => { ToolBar.IsToolBarActive(ToolBarType.All, true); });
            GetMenu.SetHintEvent(null);
            GetMenu.SetAnswerEvent(null);
        }

        public void UICollider2DActive(bool isactive) {
            // Acts only on the cached list, so colliders added after the last Cache are untouched,
            // and an empty list does nothing.
            coll2ds.ForEach(coll2d => coll2d.enabled = isactive);
        }
    }
}
