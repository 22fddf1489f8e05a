/*
 * Holds the blacksmith screen's scene references and exposes the per-forge smith arrays that other
 * controllers index by CurForge. CreateForge instantiates a forge prefab under the container and
 * labels it with a number starting at 1. UnlockAnim spawns three short-lived unlock particles in
 * sequence. ShowHideHeading raises the heading panel above the others and hides its buttons while
 * an overlay is open.
 */
using System.Collections;
using UnityEngine;

namespace com.zaltelio.standards
{
    public class BlacksmithView : BlacksmithElement
    {
        [SerializeField] private UIPanel panelHeading;
        [SerializeField] private UIButton headingBackButton;
        [SerializeField] private GameObject[] headingButtons;
        [SerializeField] private GameObject forgePrefab;
        [SerializeField] private GameObject forgeContainer;
        [Header("SMITHS")]
        [SerializeField] private GameObject[] forgeAnims;
        [SerializeField] private GameObject[] smithAlerts;
        [SerializeField] private GameObject[] smithLocks;
        [SerializeField] private UILabel[] smithTimeLabels;
        [SerializeField] private GameObject[] unlockParticles;

        public GameObject[] ForgeAnims { get { return forgeAnims; } }

        public GameObject[] SmithAlerts { get { return smithAlerts; } }

        public GameObject[] SmithLocks { get { return smithLocks; } }

        public UILabel[] SmithTimeLabels { get { return smithTimeLabels; } }

        private void Start()
        {

        }
        public ForgeObj CreateForge(int i)
        {
            ForgeObj forgeObj = (NGUITools.AddChild(forgeContainer, forgePrefab)).GetComponent<ForgeObj>();
            // For example, i = 0 gives the Forge key's text followed by " 1".
            forgeObj.ForgeName.text = LocalizationManager.GetKeys(LangKeys.Forge) + " " + (i + 1).ToString();
            forgeObj.GetComponent<UIWidget>().SetAnchor(forgeContainer);
            return forgeObj;
        }

        /// <summary>
        /// Spawns unlockParticles entry 1 twice and then entry 2, each destroyed after two seconds,
        /// so the array needs at least three entries.
        /// </summary>
        public IEnumerator UnlockAnim(Vector3 _pos)
        {
            yield return new WaitForSeconds(0.4f);
            GameObject go = Instantiate(unlockParticles[1], _pos, Quaternion.identity);
            Destroy(go, 2f);
            yield return new WaitForSeconds(0.1f);
            GameObject go2 = Instantiate(unlockParticles[1], _pos, Quaternion.identity);
            Destroy(go2, 2f);
            yield return new WaitForSeconds(0.1f);
            GameObject go3 = Instantiate(unlockParticles[2], _pos, Quaternion.identity);
            Destroy(go3, 2f);
        }

        public void ShowHideHeading(bool active)
        {
            // With active true the panel goes on the Top layer with order 7 and the heading
            // buttons hide; with false it returns to Default with order 1 and the buttons show
            // again.
            panelHeading.sortingLayerName = active ? "Top" : "Default";
            panelHeading.useSortingOrder = active;
            panelHeading.sortingOrder = active ? 7 : 1;
            headingBackButton.SetButtonChildrenStates(!active);
            for (int i = 0; i < headingButtons.Length; i++)
                headingButtons[i].SetActive(!active);
        }
    }
}
