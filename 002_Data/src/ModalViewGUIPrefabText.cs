/*
 * A modal view made from a screen prefab that also carries texts and titles, set when it is loaded
 * (MissionCompletedWindow: the mission's text under its title). Each string goes to the Text at the
 * same index; Texts without a string are left as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalViewGUIPrefabText : ModalViewGUIPrefab
{
    public Text[] m_texts;
    public Text[] m_titles;

    public static ModalViewGUIPrefabText LoadModalView<T>(int priority, string[] texts, string[] titles) where T : newMenuScript
    {
        ModalViewGUIPrefabText modal = Load<T, ModalViewGUIPrefabText>(priority);
        modal.SetTexts(modal.m_texts, texts);
        modal.SetTexts(modal.m_titles, titles);
        return modal;
    }

    private void SetTexts(Text[] labels, string[] strings)
    {
        if (labels == null || strings == null)
        {
            return;
        }

        for (int i = 0; i < labels.Length && i < strings.Length; i++)
        {
            if (labels[i] != null)
            {
                labels[i].text = strings[i];
            }
        }
    }
}
