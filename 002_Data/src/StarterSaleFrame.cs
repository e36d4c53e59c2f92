/*
 * Instantiates the starter sale prefab as a child and links its timer back to this frame. In dummy
 * preview mode it disables every button inside the prefab. Display hides the listed objects while
 * the sale is shown and reactivates them when it is not.
 */
using UnityEngine;
using UnityEngine.UI;
public class StarterSaleFrame : MonoBehaviour
{
    public GameObject starterSalePrefab;
    public GameObject[] objectsToHide;

    public bool dummy = false;
    
    void Start()
    {
        GameObject starterSale = Instantiate(starterSalePrefab) as GameObject;
        // Passing false keeps the prefab's local position, rotation and scale instead of its world
        // placement.
        starterSale.transform.SetParent(transform, false);
        StarterSaleTimer timer = starterSale.GetComponent<StarterSaleTimer>();
        timer.frame = this;

        //dummy priview disable
        if (dummy)
        {
            Button[] buttons = starterSale.GetComponentsInChildren<Button>();
            if (buttons != null)
            {
                foreach (Button b in buttons)
                {
                    b.enabled = false;
                }
            }
        }
    }

    public void Display(bool display)
    {
        if (objectsToHide != null)
        {
            foreach (GameObject g in objectsToHide)
            {
                if (display)
                {
                    g.SetActive(false);
                }
                else
                {
                    g.SetActive(true);
                }
            }
        }
    }
}
