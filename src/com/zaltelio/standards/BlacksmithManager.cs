/*
 * Each field below is assigned in the Unity inspector and exposed through a get-only property.
 * Code holding this component can reach the blacksmith screen's model, view, controller and its
 * card booster, collect and sell view controllers without further lookups.
 */
using UnityEngine;

namespace com.zaltelio.standards
{
    /// <summary>
    /// Holds the model, view, controller and view controllers of the blacksmith screen so they can reach each other.
    /// </summary>
    public class BlacksmithManager : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// No code here assigns these fields, so a slot left empty in the inspector reads as null
        /// through its property.
        /// </summary>
        [SerializeField] BlacksmithModel _model;
        public BlacksmithModel model { get { return _model; } }

        [SerializeField] BlacksmithView _view;
        public BlacksmithView view { get { return _view; } }

        [SerializeField] BlacksmithController _controller;
        public BlacksmithController controller { get { return _controller; } }

        [SerializeField] CardBoosterViewController _cardBoosterVC;
        public CardBoosterViewController cardBoosterVC { get { return _cardBoosterVC; } }

        [SerializeField] CardCollectViewController _cardCollectVC;
        public CardCollectViewController cardCollectVC { get { return _cardCollectVC; } }

        [SerializeField] CardSellViewController _cardSellVC;
        public CardSellViewController cardSellVC { get { return _cardSellVC; } }

        #endregion
    }
}
