/*
 * Instantiates a character prefab under this object for display in the UI. The prefab is loaded
 * from Resources by the name in ModalName, then given a fixed local offset and scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadCharacterModelUI : MonoBehaviour
{
    public string ModalName;

    private GameObject m_character;
    private GameObject m_skateboardParent;

    // Use this for initialization
    void Awake()
    {
        // Loads the character only if it isn't already set.
        if (m_character == null)
        {
            LoadCharacter();
        }
    }

    void LoadCharacter()
    {
        // The path is "Prefabs/Characters/" plus ModalName, so ModalName must match a prefab under
        // that Resources folder.
        m_character = (GameObject) Instantiate(Resources.Load("Prefabs/Characters/" + ModalName), Vector3.zero, Quaternion.identity);
        Transform temp = m_character.transform;
        temp.parent = this.gameObject.transform;
        temp.localPosition = new Vector3(40f, -145f, -100f);
        // The large scale and offset size the model for the parent's local space.
        temp.localScale = new Vector3(160f, 160f, 160f);
    }

    void Update()
    {
        
    }
}
