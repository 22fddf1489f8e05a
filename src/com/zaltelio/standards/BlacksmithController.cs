using System.Collections.Generic;
using UnityEngine;

namespace com.zaltelio.standards
{
    /// <summary>
    /// Blacksmith logic: the smith buttons, the forge widgets and the forge being worked on.
    /// </summary>
    public class BlacksmithController : BlacksmithElement
    {
        #region Variables

        [SerializeField] private UIButton[] smithButtons;
        [SerializeField] private List<ForgeObj> forgeObjList = new List<ForgeObj>();
        [SerializeField] private int curForge;

        public UIButton[] SmithButtons { get { return smithButtons; } }

        public List<ForgeObj> ForgeObjList { get { return forgeObjList; } }

        /// <summary>
        /// Index of the selected forge.
        /// </summary>
        public int CurForge { get { return curForge; } }

        #endregion

        /// <summary>
        /// Refreshes the forge widgets from model.ForgeList.
        /// </summary>
        public void UpdateForgeInfos()
        {
        }
    }
}
