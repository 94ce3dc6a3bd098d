using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-shot zone that shows the old-man prompt during the tutorial.
/// </summary>
public class InitialHelpOldman : InGameObject
{
    [Header("InitialHelpOldman")]
    // Este objeto solo va a ser activado por el jugador
    // Pertenece a los objetos o zonas the ayuda inicial
    public GameObject activationRangeGO;

    // Al entrar, lanzara un prompt mostrando un mapa
    //  mostrando varios objetivos pendientes

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        if (PlayerMovement.Instance.ObjectsEntered.Contains(this))
        {
            PlayerMovement.Instance.ObjectsEntered.Remove(this);
        }


        if (GameManager.Instance.isInInitialGameFlowTutorial && InitialHelp.Instance)
        {
            InitialHelp.Instance.ShowHelp(InitialHelp.HelpClip.OldMan);
        }

        activationRangeGO.SetActive(false);
    }
}
