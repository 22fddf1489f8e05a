/*
 * Exposes one forge's inspector-assigned name label and three buttons through get-only properties.
 * It keeps the forge's current status in a serialized field that any code can read and overwrite.
 */
using UnityEngine;

namespace com.zaltelio.standards
{
    /// <summary>
    /// One forge widget: its name, its buttons and its status.
    /// </summary>
    public class ForgeObj : MonoBehaviour
    {
        /// <summary>
        /// Unity stores a serialized enum as its number, LOCKED 0 through READY 3. Reordering or
        /// inserting members changes the status of forges already saved.
        /// </summary>
        public enum ForgeStatus
        {
            LOCKED,
            IDLE,
            WORKING,
            READY
        }

        #region Variables

        [SerializeField] private UILabel forgeName;
        [SerializeField] private UIButton forgeButton;
        [SerializeField] private UIButton finishNowButton;
        [SerializeField] private UIButton upgradeButton;
        [SerializeField] private ForgeStatus currentForgeStatus;

        public UILabel ForgeName { get { return forgeName; } }

        public UIButton ForgeButton { get { return forgeButton; } }

        public UIButton FinishNowButton { get { return finishNowButton; } }

        public UIButton UpgradeButton { get { return upgradeButton; } }

        public ForgeStatus CurrentForgeStatus
        {
            get { return currentForgeStatus; }
            // The setter only stores the value and does not update the label or buttons.
            set { currentForgeStatus = value; }
        }

        #endregion
    }
}
