/*
 * While the player is in a jump longer than minLength, enables the TranslateToPoint animation and
 * writes the localized jump distance with its unit into the label every frame.
 */
using UnityEngine;

public class UIJumpMultiplierView : MonoBehaviour
{
    public UILabel smallMultiplierLabel;

    public TranslateToPoint TranslateToPoint;

    bool isJump = false;

    public float minLength = 10f;
    // Update is called once per frame
    void Update()
    {
        if (Player.jump.jump && Player.jump.lastLength > minLength)
        {
            // The 4-second hide delay is assigned only when the animation is switched on, not on
            // every frame of the jump.
            if(TranslateToPoint.enabled == false)
            {
                TranslateToPoint.enabled = true;
                TranslateToPoint.WaitTimeBeforeHide = 4f;
            }
            string units;
            string outDistance = UnitsConverter.instance.LocalizeDistance(Player.jump.lastLength, out units);
            smallMultiplierLabel.text = string.Format("{0} {1}", outDistance, units);
        }
    }
}
