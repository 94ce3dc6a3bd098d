using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger zone that shows the jump prompt and turns jumping on during the tutorial, and fires only
/// once.
/// </summary>
public class InitialHelpJump : InGameObject
{
    [Header("InitialHelpJump")]
    // Este objeto solo va a ser activado por el jugador
    // Pertenece a los objetos o zonas the ayuda inicial
    public GameObject activationRangeGO;

    // Al entrar, lanzara un prompt mostrando la tecla para saltar
    // luego desactivara el boton que impide saltar al jugador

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
                InitialHelp.Instance.ShowHelp(InitialHelp.HelpClip.Jump);
            }
            if (InputManager.Instance)
            {
                InputManager.Instance.JumpEnabled = true;
            }
        }

        // Switching off the range is what makes this a one-shot trigger.
        activationRangeGO.SetActive(false);

    }
}
