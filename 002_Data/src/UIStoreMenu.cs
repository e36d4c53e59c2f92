/*
 * Store screen that switches category panels inside one ScrollRect and resizes a header as the
 * content is pulled down. Choosing a category hides the previous panel, makes the new panel's
 * content the scroll view's content, refreshes all store lists under the menu and relinks buttons
 * through the UpgradeScreen on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreMenu : MonoBehaviour
{
    public enum Categories
    {
        Boosters = 0, //matches w/ array element
        Animals = 1, //matches w/ array element
        Currencies = 2, //matches w/ array element
        Characters =3, //matches w/ array element
        IAPS =4, //matches w/ array element

        //add new categories before this line
        Undefined = 99
    }

    [SerializeField, Tooltip("Update Categories enum if necessary")]
    private UIStoreMenuCategory[] CategoriesObjects;
    public Categories CurrentCategory = Categories.Undefined;
    public ScrollRect ScrollRect;
    public RectTransform header;
    public RectTransform headerLabel;

    public void OnCategoryClicked(Categories category)
    {	
        // Category values index CategoriesObjects directly, so the array order must follow the
        // enum values.
        var prevCategory = CategoriesObjects[(int)CurrentCategory];
        var newCategory = CategoriesObjects[(int)category];

        prevCategory.ResetAppearance(false);
        prevCategory.ScrollParent.gameObject.SetActive(false);

        var newcontent = newCategory.ScrollParent.transform as RectTransform;

        newcontent.position = new Vector3(newcontent.position.x, -200, newcontent.position.z);
        ScrollRect.content = newcontent;

        newCategory.ScrollParent.gameObject.SetActive(true);

        newCategory.ResetAppearance(true);

        CurrentCategory = category;

        // Clears any scale UpdateHeader applied while the previous content was scrolled.
        headerLabel.localScale = Vector2.one;

        UpdateScrollLists();

        GetComponent<UpgradeScreen>().LinkButtons(category);
    }

    public void UpdateScrollLists()
    {
        UIStoreScrollList[] lists = GetComponentsInChildren<UIStoreScrollList>();

        for(int i = 0; i < lists.Length; i++)
        {
            lists[i].UpdateItems();
        }
    }
    
    void Start ()
    {
        ScrollRect.onValueChanged.AddListener(UpdateHeader);
    }

    void UpdateHeader(Vector2 normalizedPosition)
    {
        // Positive content y sets the header height delta to -y and scales the label by 1 +
        // delta/100, e.g. y 50 gives delta -50 and scale 0.5.
        if(ScrollRect.content.anchoredPosition.y > 0)
        {
            header.sizeDelta = new Vector2(0, -ScrollRect.content.anchoredPosition.y);

            headerLabel.localScale = Vector2.one * (1 + header.sizeDelta.y / 100);
        }
        else
        {
            header.sizeDelta = Vector2.zero;
            headerLabel.localScale = Vector2.one;
        }

        // These checks run after the scaling, so past 124 the delta is clamped at -124 and past
        // 100 the label is hidden instead of getting a negative scale.
        if(ScrollRect.content.anchoredPosition.y > 124)
        {
            header.sizeDelta = new Vector2(0, -124);
        }

        if(ScrollRect.content.anchoredPosition.y > 100)
        {
            headerLabel.localScale = Vector2.zero;
        }
    }
}
