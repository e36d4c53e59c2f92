/*
 * Sizes the grid layout's cells so that the columns fill the parent's width. Wide screens get
 * wideScreenColumns columns and others get one, recomputed on Start and on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreScaler : MonoBehaviour
{
    private GridLayoutGroup m_grid = null;
    public int wideScreenColumns = 3;
    private int m_columns = 1;

    // Use this for initialization
    void Start()
    {
        m_grid = this.gameObject.GetComponent<GridLayoutGroup>();
        Initialize();
    }

    void OnEnable()
    {
        Initialize();

        Canvas.ForceUpdateCanvases();
    }

    public void Initialize()
    {
        // OnEnable runs before Start, when the grid is not cached yet, so the first call returns
        // early and Start repeats the work.
        if (m_grid == null)
            return;

        float deviceAspectRatio = (float) Screen.width / (float) Screen.height;
        m_columns = ( deviceAspectRatio > 1.7f ) ? wideScreenColumns : 1;

        RectTransform parentRect = this.gameObject.GetComponentInParent<RectTransform>();
        
        Vector2 newSize = m_grid.cellSize;
        // Width minus the gaps, split evenly: a 900-wide parent, 3 columns and spacing 15 give
        // (900 - 30) / 3 = 290.
        newSize.x = (parentRect.rect.width - m_grid.spacing.x * (m_columns - 1)) / (float) m_columns;
        m_grid.cellSize = newSize;
        m_grid.constraintCount = m_columns;
        LayoutRebuilder.MarkLayoutForRebuild(parentRect);         
    }
}
