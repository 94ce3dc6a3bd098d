/*
 * Pressing this button returns any existing help overlay to idle.
 */
using UnityEngine;

public class SkipHelpButton : ButtonParent
{


    public override void ButtonPressed()
    {
        if(InitialHelp.Instance)
        {
            InitialHelp.Instance.Skip();
        }
    }

}
