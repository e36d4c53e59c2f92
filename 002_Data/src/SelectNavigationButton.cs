/*
 * Holds an inspector-set transition value whose default ORs two Selectable transition modes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectNavigationButton : MonoBehaviour 
{
	public Selectable.Transition NavigationTransition = Selectable.Transition.ColorTint|Selectable.Transition.SpriteSwap;

    void Awake()
    {
        
    }
}
