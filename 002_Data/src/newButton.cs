/*
 * Base button: a click plays the default sound, and UpgradeButton is an empty hook for subclasses.
 */
using UnityEngine;

public class newButton : MonoBehaviour
{
    public virtual void OnClick()
    {
        AudioManager.Instance.PlayButtonDefault();
    }

    public virtual void UpgradeButton()
    {
    }

}
