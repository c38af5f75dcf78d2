/*
 * Out-of-energy dialog. Awake initializes the embedded energy display and then binds Buy to the
 * WatchVideo action and Close to the Close action. This controller does not register itself with
 * the dialog state manager in the code shown.
 */
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
    public class OutOfEnergyDialogController : DialogController
    {
        [SerializeField] private DialogActionButton CloseButton;
        [SerializeField] private EnergyUiController EnergyUiController;
        [SerializeField] private DialogActionButton BuyButton;

        [HeaderAttribute("Energy Time")]
        [SerializeField] private Text EnergyTimeText;
        [SerializeField] private Text EnergyText;
        [SerializeField] private RectTransform EnergyTimeTextRectTransform;
        [SerializeField] private RectTransform EnergyTextRectTransform;

        private const string PurchaseBuyLocalizeKey = "purchase_buy.price";
        
        protected override void Awake()
        {
            base.Awake();
            
            // Initialized in Awake, before the base Start runs, so the energy display is set up
            // before the dialog's first frame.
            EnergyUiController.Initialize();
            
            BuyButton.RegisterClick(DialogAction.WatchVideo);
            CloseButton.RegisterClick(DialogAction.Close);
        }

        protected override void Start()
        {
            base.Start();
        }
    }
}
