using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger zone that shows the move prompt and keeps jumping off until the jump zone turns it on.
/// </summary>
public class InitialHelpMove : InGameObject
{
    [Header("InitialHelpMove")]
    // Este objeto solo va a ser activado por el jugador
    // Pertenece a los objetos o zonas the ayuda inicial
    public GameObject activationRangeGO;

    // Al entrar, lanzara un prompt mostrando la tecla para movers al jugador
    // luego desactivara el boton que impide movese al jugador

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        if (PlayerMovement.Instance.ObjectsEntered.Contains(this))
        {
            PlayerMovement.Instance.ObjectsEntered.Remove(this);
        }


        if (GameManager.Instance.isInInitialGameFlowTutorial)
        {
            if (InitialHelp.Instance)
            {
                InitialHelp.Instance.ShowHelp(InitialHelp.HelpClip.Move);
            }
            if (InputManager.Instance)
            {
                InputManager.Instance.JumpEnabled = false;
            }
        }

        // One-shot: the range is switched off after the first entry.
        activationRangeGO.SetActive(false);
    }
}
