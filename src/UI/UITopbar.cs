/*
 * Holds the top toolbar's stage number and location labels, its home and select buttons and an
 * item box object. Init sets both labels, then updates the stage label anchor.
 */
using System;
using GameExtention;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 上部のツールバー
    /// </summary>
    public class UITopbar : BaseObject
    {
        #region SerializeField
        [SerializeField]
        private UILabel stagenumber_label;

        [SerializeField]
        private ButtonObj home_button;
        public ButtonObj Home { get { return home_button; } }
        [SerializeField]
        private ButtonObj select_button;
        public ButtonObj Select { get { return select_button; } }

        [SerializeField]
        private UIAnchor stagelabel_anchor;
        [SerializeField]
        private UILabel bgname_label;

        [SerializeField]
        private GameObject itembox_obj;
        #endregion

        #region property
        /// <summary>
        /// An unassigned label reads as an empty string here and in BgNameLabel, and writes to it
        /// are ignored.
        /// </summary>
        public string StageNumberLabel
        {
            get 
            {
                var value = String.Empty;
                if(this.stagenumber_label != null)
                {
                    value = stagenumber_label.text;
                }
                return value; 
            }
            set
            {
                if(this.stagenumber_label != null)
                {
                    stagenumber_label.text = value;
                }
            }
        }

        public string BgNameLabel
        {
            get 
            {
                var value = String.Empty;
                if(this.bgname_label != null)
                {
                    value = bgname_label.text;
                }
                return value;
            }
            set 
            {
                if(bgname_label != null)
                {
                    bgname_label.text = value;
                }
            }
        }

        public GameObject GetItemBoxObj { get { return this.itembox_obj; } }
        #endregion

        #region method
        public void Init(string stageid, string bgname)
        {
            StageNumberLabel = stageid;
            BgNameLabel = bgname;
            // Unlike the labels, stagelabel_anchor is used without a null check, so it must be
            // assigned before Init runs.
            stagelabel_anchor.AnchorUpdate();
        }
        #endregion
    }
}
