/*
 * A modal view made from a screen prefab. LoadModalView loads the prefab of the screen T from
 * Resources (PREFAB_PATH followed by the screen's type name, e.g. "Prefabs/UI/MysteryBoxScreen"),
 * instantiates it under the UI manager, keeps it hidden and returns its modal view with the given
 * priority; the caller then enqueues or pushes it on the ModalQueue. The queue calls Show when the
 * modal's turn comes: the screen is activated and its Init runs. Hide (also reached through the
 * screen's Finish) deactivates it and tells the queue, and a copy made by LoadModalView is then
 * destroyed. Pop-ups kept in a panel container (ingameUI) may carry this view too: they are shown
 * the same way and are kept when hidden.
 */
using UnityEngine;

public class ModalViewGUIPrefab : ModalView
{
    public const string PREFAB_PATH = "Prefabs/UI/";

    /// <summary>
    /// Set only on copies made by LoadModalView, which live for a single showing.
    /// </summary>
    protected bool m_destroyOnHide = false;

    public static ModalViewGUIPrefab LoadModalView<T>(int priority) where T : newMenuScript
    {
        return Load<T, ModalViewGUIPrefab>(priority);
    }

    public override void Show()
    {
        gameObject.SetActive(true);

        newMenuScript screen = GetComponent<newMenuScript>();
        if (screen != null)
        {
            screen.Init();
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Screens may hide twice (Finish and then Hide), so the copy is destroyed once.
        if (m_destroyOnHide)
        {
            m_destroyOnHide = false;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The copy is deactivated right after it is made, so it stays hidden until the queue shows it;
    /// its Awake has already run if the prefab was active.
    /// </summary>
    protected static V Load<T, V>(int priority) where T : newMenuScript where V : ModalViewGUIPrefab
    {
        GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH + typeof(T).Name);
        GameObject instance = Object.Instantiate(prefab);
        instance.transform.SetParent(newUIManager.GetInstance().transform, false);
        instance.SetActive(false);

        V modal = instance.GetComponent<V>();
        if (modal == null)
        {
            modal = instance.AddComponent<V>();
        }
        modal.priority = priority;
        modal.m_destroyOnHide = true;
        return modal;
    }
}
