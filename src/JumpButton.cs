/// <summary>
/// The jump button of the level's HUD, pressed through InputManager.BotonPulsado.
/// </summary>
public class JumpButton : ButtonParent
{
    public override void ButtonPressed()
    {
        InputManager.Instance.JumpButtonPressed();
    }
}
