/*
 * A store category tab. ResetAppearance swaps its sprite and text colour between the active and
 * inactive looks, and a click passes its category to the owning store menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreMenuCategory : MonoBehaviour
{
    public UIStoreMenu StoreMenu;
    public UIStoreMenu.Categories category;
    public Image CategoryImageUIElement;
    public Sprite ActiveImage;
    public Sprite InactiveImage;

    public Text CategoryTextUIElement;
    public Color ActiveColor;
    public Color InactiveColor;

    public UIStoreScrollList ScrollParent;

    public void ResetAppearance( bool selected )
    {
        CategoryImageUIElement.sprite = selected ? ActiveImage : InactiveImage;
        CategoryTextUIElement.color = selected ? ActiveColor : InactiveColor;
    }

    public void OnClick()
    {
        // Clicking the tab that is already current does nothing, not even the button sound.
        if (StoreMenu.CurrentCategory != this.category)
        {
            StoreMenu.OnCategoryClicked( category );
            AudioManager.Instance.PlayButtonDefault();
        }
    }

}
