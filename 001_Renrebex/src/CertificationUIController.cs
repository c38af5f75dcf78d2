/*
 * Certification screen that binds GameAction.Close to its close button in Awake; Start adds
 * nothing beyond the base class.
 */
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class CertificationUIController : UIBehaviour
{
    [SerializeField]
    private GameActionButton CloseButton;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();

        CloseButton.RegisterClick(GameAction.Close);
    }
}
