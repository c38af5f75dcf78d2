/*
 * Privacy screen whose select-all, deselect and submit buttons are all registered in Awake with
 * the same GameAction.Close.
 */
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class PrivacyUIController : UIBehaviour
{
    [SerializeField]
    private GameActionButton SelectAllButton;

    [SerializeField]
    private GameActionButton DeSelectButton;

    [SerializeField]
    private GameActionButton SubmitButton;
    
    protected override void Start()
    {
        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();

        SelectAllButton.RegisterClick(GameAction.Close);
        DeSelectButton.RegisterClick(GameAction.Close);
        SubmitButton.RegisterClick(GameAction.Close);
    }
}
