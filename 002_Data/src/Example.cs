/*
 * Draws an immediate-mode editing panel and keeps every edited value in this component's fields,
 * then writes those fields to a named save slot or reads a slot back through SaveSystem. OnGUI
 * draws each control and stores the value it returns back into the field it shows, so the fields
 * always hold the latest edit. The Save buttons pass those fields under fixed keys. The Load
 * buttons read the same keys back, move and colour the cube directly, and turn the other values
 * into text that OnGUI shows on the right half of the screen once loaded is set. The cube's
 * arrow-key movement also runs inside OnGUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class Example : MonoBehaviour
{
    /// <summary>
    /// Must reference an object with a Renderer, because OnGUI moves it on every call and Load sets
    /// its material colour.
    /// </summary>
    public Transform transformExample;    
    public Quaternion quat = Quaternion.identity;
    /// <summary>
    /// Edited by the three colour sliders in OnGUI, with alpha always rebuilt as 1. Load colours
    /// the cube's material without writing back here, so the sliders keep their own value after a
    /// load.
    /// </summary>
    public Color transformColor = Color.black;
    public Vector2 vec2 = Vector2.zero;
    public Vector3 vec3 = Vector3.zero;

    /// <summary>
    /// Lists start empty, so OnGUI draws no controls for them until entries are added before play.
    /// Only the first five entries ever get controls, but Save stores every entry.
    /// </summary>
    public List<int> intList = new List<int>();
    public List<float> floatList = new List<float>();
    public List<bool> boolList = new List<bool>();
    public List<string> stringList = new List<string>();
    /// <summary>
    /// Arrays start with five entries, exactly the number OnGUI shows controls for. Int entries
    /// pass through RoundToInt on every GUI call.
    /// </summary>
    public int[] intArray = new int[] { 10, 20, 30, 40, 50 };
    public float[] floatArray = new float[] { 10.5f, 20.5f, 30.5f, 40.5f, 50.5f };
    public bool[] boolArray = new bool[] { false, true, true, true, false };
    /// <summary>
    /// Entries are edited in text fields that accept at most five characters.
    /// </summary>
    public string[] stringArray = new string[] { "SA1", "SA2", "SA3", "SA4", "SA5" };

    /// <summary>
    /// Current single values edited by the lower sliders, toggle and text field; Save stores these.
    /// </summary>
    int inty;
    float floaty;
    bool booly;
    /// <summary>
    /// Values last read by Load. They are shown only in the right-hand panel and are never written
    /// back to the editable fields.
    /// </summary>
    int intyLoad;
    float floatyLoad;
    bool boolyLoad;
    /// <summary>
    /// Load fills each of these with a loaded list or array as text; OnGUI only displays them.
    /// </summary>
    string iLS = string.Empty;
    string fLS = string.Empty;
    string bLS = string.Empty;
    string sLS = string.Empty;
    string iAS = string.Empty;
    string fAS = string.Empty;
    string bAS = string.Empty;
    string sAS = string.Empty;
    string stringy = string.Empty;
    string stringyLoad = string.Empty;
    /// <summary>
    /// Load keeps the vectors it reads and formats them once into vec2String and vec3String, so
    /// OnGUI does no formatting on each call.
    /// </summary>
    Vector2 vec2Load = Vector2.zero;
    string vec2String = string.Empty;
    Vector3 vec3Load = Vector3.zero;
    string vec3String = string.Empty;
    /// <summary>
    /// Set by the first Load and never cleared, so from then on the loaded panel stays visible and
    /// shows the most recently loaded slot.
    /// </summary>
    bool loaded;

    /// <summary>
    /// Unity calls this for each GUI event, possibly several times a frame. Every control draws
    /// itself and returns the possibly edited value, which is assigned straight back to its field;
    /// without that assignment the control would snap back to the old value.
    /// </summary>
    void OnGUI()
    {
        float yPos = 35f;
        float xPos = 10f;
        // Right-half column for the Load buttons and loaded values. Screen.width/2 is integer
        // division, so a width of 1025 gives 512 + 25 = 537.
        float LABxPos = (Screen.width/2) + 25;
        float yPos2 = 18f;
        float spacer = 10;
        float width = 400;
        float lHeight = 23;
        float height = 18;
        float offset = 5;

        // A new style is built on every call; only the two Save All and Load All headings use it.
        GUIStyle sty = new GUIStyle();
        sty.normal.textColor = Color.white;
        sty.fontSize = 18;
        GUI.Label(new Rect(xPos, yPos2-5, 52, lHeight), "Save All:", sty);
        GUI.Label(new Rect(LABxPos, yPos2-5, 52, lHeight), "Load All:", sty);

        // Slot buttons step by lHeight + offset = 28 px from xPos + 80, so the save buttons start
        // at x = 90, 118 and 146. The load buttons use the same offsets from LABxPos.
        if (GUI.Button(new Rect(xPos+80, yPos2-5, lHeight, lHeight), "1"))
        {
            Save("SavedGame1");
        }
        if (GUI.Button(new Rect(LABxPos+80, yPos2-5, lHeight, lHeight), "1"))
        {
            Load("SavedGame1");
        }
        if (GUI.Button(new Rect(xPos + 80 + lHeight + offset, yPos2-5, lHeight, lHeight), "2"))
        {
            Save("SavedGame2");
        }
        if (GUI.Button(new Rect(LABxPos + 80 + lHeight + offset, yPos2-5, lHeight, lHeight), "2"))
        {
            Load("SavedGame2");
        }
        if (GUI.Button(new Rect(xPos + 80 + (lHeight * 2) + (offset * 2), yPos2-5, lHeight, lHeight), "3"))
        {
            Save("SavedGame3");
        }
        if (GUI.Button(new Rect(LABxPos + 80 + (lHeight * 2) + (offset * 2), yPos2-5, lHeight, lHeight), "3"))
        {
            Load("SavedGame3");
        }

        // Save/Load Lists
        GUI.Label(new Rect(xPos, yPos + yPos2 - 5, 52, lHeight), "Int List: ");
        // Control i sits at lMod + xPos + offset*i + 60*i, with its value label 35 px further
        // right. For i = 2 this gives 52 + 10 + 10 + 120 = 192 and 227. The i <= 4 check limits
        // the row to five controls, while longer lists are still saved in full.
        for (int i = 0; i < intList.Count; i++)
        {
            float lMod = 52;
            if (i <= 4)
            {
                // The slider returns a float in 0 to 100, and RoundToInt stores a whole number, so
                // 42.6 becomes 43.
                intList[i] = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(lMod + xPos + (offset*i) + 60 * i, yPos + yPos2, 30, height), (float)intList[i], 0f, 100f));
                GUI.Label(new Rect(lMod + xPos + (offset*i) + 35f + 60 * i, yPos + yPos2 - 5, 30, lHeight), intList[i].ToString());
            }
        }

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 2) + offset-5, 65, lHeight), "Float List: ");
        for (int i = 0; i < floatList.Count; i++)
        {
            float lMod = 65;
            if (i <= 4)
            {
                // Float entries keep the slider's fractional value, and the label shows it in
                // full.
                floatList[i] = GUI.HorizontalSlider(new Rect(lMod + xPos + (offset * i) + 60 * i, yPos + (yPos2 * 2) + offset, 30, height), floatList[i], 0f, 100f);
                GUI.Label(new Rect(lMod + xPos + (offset * i) + 35f + 60 * i, yPos + (yPos2 * 2) + offset - 5, 30, lHeight), floatList[i].ToString());
            }
        }

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 3) + (offset*2)-5, 65, lHeight), "Bool List: ");
        for (int i = 0; i < boolList.Count; i++)
        {
            float lMod = 65;
            // Toggles step by their 15 px width instead of 60 px, since they carry no value label.
            float wMod = 15;
            if (i <= 4)
                boolList[i] = GUI.Toggle(new Rect(lMod + xPos + (offset * i) + wMod * i, yPos + (yPos2 * 3) + offset, wMod, height), boolList[i], string.Empty);            
        }

        GUI.Label(new Rect(xPos, yPos + (yPos2*4) + (offset*3) - 5, 68, lHeight), "String List: ");
        for (int i = 0; i < stringList.Count; i++)
        {
            float lMod = 68;
            float wMod = 65;
            if (i <= 4)
                stringList[i] = GUI.TextField(new Rect(lMod + xPos + (offset * i) + wMod * i, yPos + (yPos2 * 4) + (offset * 2) + 1, wMod, height+3), stringList[i], 5);            
        }

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 7) + (offset*6)-5, 60, lHeight), "Int Array: ");
        for (int i = 0; i < intArray.Length; i++)
        {
            float lMod = 60;
            if (i <= 4)
            {
                // Same placement and rounding as the int list, on a lower row.
                intArray[i] = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(lMod + xPos + (offset * i) + 60 * i, yPos + (yPos2 * 7) + (offset*6), 30, height), (float)intArray[i], 0f, 100f));
                GUI.Label(new Rect(lMod + xPos + (offset * i) + 35f + 60 * i, yPos + (yPos2 * 7) + (offset * 6) - 5, 30, lHeight), intArray[i].ToString());
            }
        }

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 8) + (offset * 7) - 5, 74, lHeight), "Float Array: ");
        for (int i = 0; i < floatArray.Length; i++)
        {
            float lMod = 74;
            if (i <= 4)
            {
                floatArray[i] = GUI.HorizontalSlider(new Rect(lMod + xPos + (offset * i) + 60 * i, yPos + (yPos2 * 8) + (offset * 7), 30, height), floatArray[i], 0f, 100f);
                GUI.Label(new Rect(lMod + xPos + (offset * i) + 35f + 60 * i, yPos + (yPos2 * 8) + (offset * 7) - 5, 30, lHeight), floatArray[i].ToString());
            }
        }

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 9) + (offset * 8) - 5, 70, lHeight), "Bool Array: ");
        for (int i = 0; i < boolArray.Length; i++)
        {
            float lMod = 70;
            float wMod = 15;
            if (i <= 4)
                boolArray[i] = GUI.Toggle(new Rect(lMod + xPos + (offset * i) + wMod * i, yPos + (yPos2 * 9) + (offset * 7), wMod, height), boolArray[i], string.Empty);
        }

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 10) + (offset * 9) - 5, 78, lHeight), "String Array: ");
        for (int i = 0; i < stringArray.Length; i++)
        {
            float lMod = 78;
            float wMod = 65;
            if (i <= 4)
                stringArray[i] = GUI.TextField(new Rect(lMod + xPos + (offset * i) + wMod * i, yPos + (yPos2 * 10) + (offset * 8) + 1, wMod, height + 3), stringArray[i], 5);
        }

        // Save/Load Vars
        float xMod = 40f;
        GUI.Label(new Rect(xPos, yPos + (yPos2 * 12) + (offset * 11) - 5, xMod, lHeight), "Int: ");
        // The single int uses a wider 0 to 500 range over a 160 px slider and is rounded to a
        // whole number.
        inty = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(xMod + xPos, yPos + (yPos2 * 12) + (offset * 11), 160, height), (float)inty, 0f, 500f));
        GUI.Label(new Rect(xMod + xPos + 164, yPos + (yPos2 * 12) + (offset * 11) - 5, 160, height), inty.ToString());

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 13) + (offset * 12) - 5, xMod, lHeight), "Float: ");
        floaty = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(xMod + xPos, yPos + (yPos2 * 13) + (offset * 12), 160, height), floaty, 0f, 500f));
        GUI.Label(new Rect(xMod + xPos + 164, yPos + (yPos2 * 13) + (offset * 12) - 5, 160, height), floaty.ToString());

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 14) + (offset * 13) - 5, xMod, lHeight), "Bool: ");
        booly = GUI.Toggle(new Rect(xMod + xPos, yPos + (yPos2 * 14) + (offset * 13) - 5, xMod, lHeight), booly, string.Empty);

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 15) + (offset * 14) - 5, xMod, lHeight), "String: ");
        // This text field accepts up to 13 characters.
        stringy = GUI.TextField(new Rect(xMod + xPos, yPos + (yPos2 * 15) + (offset * 14) - 5, 160, lHeight), stringy, 13);

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 17) + (offset * 16) - 5, 56, lHeight), "Vector 2: ");
        // The vector is rebuilt on every call from two sliders whose values are rounded to whole
        // numbers in 0 to 100. The y slider sits 120 px right of the x slider.
        vec2 = new Vector2(Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(56 + xPos + (offset), yPos + (yPos2 * 17) + (offset * 16), 90, height), (float)vec2.x, 0f, 100f)), 
                           Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(56 + xPos + (offset) + 120, yPos + (yPos2 * 17) + (offset * 16), 90, height), (float)vec2.y, 0f, 100f)));
        GUI.Label(new Rect(56 + xPos + (offset) + 94, yPos + (yPos2 * 17) + (offset * 16) - 5, 90, height), vec2.x.ToString());
        GUI.Label(new Rect(56 + xPos + (offset) + 214, yPos + (yPos2 * 17) + (offset * 16) - 5, 90, height), vec2.y.ToString());

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 18) + (offset * 17) - 5, 56, lHeight), "Vector 3: ");
        // Same as the Vector2 row, with the z slider another 120 px to the right.
        vec3 = new Vector3(Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(56 + xPos + (offset), yPos + (yPos2 * 18) + (offset * 17), 90, height), (float)vec3.x, 0f, 100f)), 
                           Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(56 + xPos + (offset) + 120, yPos + (yPos2 * 18) + (offset * 17), 90, height), (float)vec3.y, 0f, 100f)),
                           Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(56 + xPos + (offset) + 240, yPos + (yPos2 * 18) + (offset * 17), 90, height), (float)vec3.z, 0f, 100f)));
        GUI.Label(new Rect(56 + xPos + (offset) + 94, yPos + (yPos2 * 18) + (offset * 17) - 5, 90, height), vec3.x.ToString());
        GUI.Label(new Rect(56 + xPos + (offset) + 214, yPos + (yPos2 * 18) + (offset * 17) - 5, 90, height), vec3.y.ToString());
        GUI.Label(new Rect(56 + xPos + (offset) + 334, yPos + (yPos2 * 18) + (offset * 17) - 5, 90, height), vec3.z.ToString());

        GUI.Label(new Rect(xPos, yPos + (yPos2 * 19) + (offset * 18) - 5, 70, lHeight), "Cube Color: ");
        // Red, green and blue each come from a 0 to 1 slider, and alpha is fixed at 1. The value
        // is only kept in this field and saved; nothing here applies it to the cube.
        transformColor = new Color(GUI.HorizontalSlider(new Rect(70 + xPos + (offset), yPos + (yPos2 * 19) + (offset * 18), 90, height), transformColor.r, 0f, 1f), 
                                   GUI.HorizontalSlider(new Rect(70 + xPos + (offset) + 110, yPos + (yPos2 * 19) + (offset * 18), 90, height), transformColor.g, 0f, 1f), 
                                   GUI.HorizontalSlider(new Rect(70 + xPos + (offset) + 220, yPos + (yPos2 * 19) + (offset * 18), 90, height), transformColor.b, 0f, 1f), 1f);

        GUI.Label(new Rect(xPos, Screen.height-yPos2-10, width, 24), "(move the cube with the arrow keys or wasd)");

        // GetAxisRaw gives -1, 0 or 1 per axis without smoothing. Because this runs in OnGUI, each
        // call moves the cube by up to 0.02 units on each axis.
        transformExample.Translate(Input.GetAxisRaw("Horizontal") * 0.02f, Input.GetAxisRaw("Vertical") * 0.02f, 0f);

        // The loaded panel shares the right column with the Load buttons. Its rows step by 10 px
        // plus offset, so the first row is at y = 45 and the second at 60.
        if (loaded)
        {
            GUI.Label(new Rect(LABxPos, yPos + spacer, width, lHeight), "Int List: " + iLS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 2) + offset, width, lHeight), "Float List: " + fLS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 3) + (offset * 2), width, lHeight), "Bool List: " + bLS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 4) + (offset * 3), width, lHeight), "String List: " + sLS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 6) + (offset * 4), width, lHeight), "Int Array: " + iAS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 7) + (offset * 5), width, lHeight), "Float Array: " + fAS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 8) + (offset * 6), width, lHeight), "Bool Array: " + bAS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 9) + (offset * 7), width, lHeight), "String Array: " + sAS);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 11) + (offset * 8), width, lHeight), "Int: " + intyLoad.ToString());
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 12) + (offset * 9), width, lHeight), "Float: " + floatyLoad.ToString());
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 13) + (offset * 10), width, lHeight), "Bool: " + boolyLoad.ToString());
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 14) + (offset * 11), width, lHeight), "String: " + stringyLoad.ToString());
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 16) + (offset * 13), width, lHeight), "Vector 2: " + vec2String);
            GUI.Label(new Rect(LABxPos, yPos + (spacer * 17) + (offset * 14), width, lHeight), "Vector 3: " + vec3String);
        }
    }

    /// <summary>
    /// Writes every value into the named slot under a fixed key. Load reads the same keys, so
    /// renaming a key here without renaming it there loses that value. The buttons always pass one
    /// of three slot names.
    /// </summary>
    void Save(string fileName = "SavedGame")
    {
        // Stores the cube's transform under "Cube", and Load restores it onto the same object.
        SaveSystem.SetTransform("Cube", transformExample, fileName);
        SaveSystem.SetQuaternion("Quat", quat, fileName);
        SaveSystem.SetColor("Color", transformColor, fileName);
        SaveSystem.SetVector2("Vector2", vec2, fileName);
        SaveSystem.SetVector3("Vector3", vec3, fileName);
        SaveSystem.SetIntList("IntList", intList, fileName);
        SaveSystem.SetFloatList("FloatList", floatList, fileName);
        SaveSystem.SetBoolList("BoolList", boolList, fileName);
        SaveSystem.SetStringList("StringList", stringList, fileName);
        SaveSystem.SetIntArray("IntArray", intArray, fileName);
        SaveSystem.SetFloatArray("FloatArray", floatArray, fileName);
        SaveSystem.SetBoolArray("BoolArray", boolArray, fileName);
        SaveSystem.SetStringArray("StringArray", stringArray, fileName);
        SaveSystem.SetInt("Int", inty, fileName);
        SaveSystem.SetFloat("Float", floaty, fileName);
        SaveSystem.SetBool("Bool", booly, fileName);
        SaveSystem.SetString("String", stringy, fileName);
        // Logs to the Unity console once every Set call has returned.
        print("Saved.");
    }

    void Load(string fileName = "SavedGame")
    {
        // Set before any reads, so OnGUI draws the loaded panel from the next GUI call on.
        loaded = true;
        // Writes the saved transform straight onto the cube instead of returning a value.
        SaveSystem.GetTransform("Cube", transformExample, fileName);
        // The loaded colour goes only to the material, and transformColor keeps the slider values.
        // A later save therefore stores the slider colour, not the loaded one.
        transformExample.GetComponent<Renderer>().material.color = SaveSystem.GetColor("Color", fileName);
        vec2Load = SaveSystem.GetVector2("Vector2", fileName);
        // A loaded (30, 75) becomes "30, 75", with no trailing separator.
        vec2String = vec2Load.x.ToString() + ", " + vec2Load.y.ToString();
        vec3Load = SaveSystem.GetVector3("Vector3", fileName);
        vec3String = vec3Load.x.ToString() + ", " + vec3Load.y.ToString() + ", " + vec3Load.z.ToString();

        List<int> iList = SaveSystem.GetIntList("IntList", fileName);
        string mString = string.Empty;
        // Builds the text by repeated concatenation and leaves a trailing separator: [10, 20]
        // gives "10, 20, ", and an empty list gives an empty string.
        for (int i = 0; i < iList.Count; i++)
        {
            mString += iList[i] + ", ";
        }
        iLS = mString; // intList

        List<float> fList = SaveSystem.GetFloatList("FloatList", fileName);
        string gString = string.Empty;
        for (int i = 0; i < fList.Count; i++)
        {
            gString += fList[i] + ", ";
        }
        fLS = gString; // floatList

        List<bool> bList = SaveSystem.GetBoolList("BoolList", fileName);
        string aString = string.Empty;
        for (int i = 0; i < bList.Count; i++)
        {
            aString += bList[i] + ", ";
        }
        bLS = aString; // boolList

        List<string> sList = SaveSystem.GetStringList("StringList", fileName);
        string bString = string.Empty;
        for (int i = 0; i < sList.Count; i++)
        {
            bString += sList[i] + ", ";
        }
        sLS = bString; // stringList

        // Arrays are walked by Length and formatted the same way as the lists.
        int[] iArray = SaveSystem.GetIntArray("IntArray", fileName);
        string fString = string.Empty;
        for (int i = 0; i < iArray.Length; i++)
        {
            fString += iArray[i] + ", ";
        }
        iAS = fString; // intArray

        float[] fArray = SaveSystem.GetFloatArray("FloatArray", fileName);
        string dString = string.Empty;
        for (int i = 0; i < fArray.Length; i++)
        {
            dString += fArray[i] + ", ";
        }
        fAS = dString; // floatArray

        bool[] bArray = SaveSystem.GetBoolArray("BoolArray", fileName);
        string eString = string.Empty;
        for (int i = 0; i < bArray.Length; i++)
        {
            eString += bArray[i] + ", ";
        }
        bAS = eString; // boolArray

        string[] sArray = SaveSystem.GetStringArray("StringArray", fileName);
        string cString = string.Empty;
        for (int i = 0; i < sArray.Length; i++)
        {
            cString += sArray[i] + ", ";
        }
        sAS = cString; // stringArray

        // These single values are only displayed; the editable inty, floaty, booly and stringy
        // keep their current values.
        intyLoad = SaveSystem.GetInt("Int", fileName);
        floatyLoad = SaveSystem.GetFloat("Float", fileName);
        boolyLoad = SaveSystem.GetBool("Bool", fileName);
        stringyLoad = SaveSystem.GetString("String", fileName);

        // Logs to the Unity console after every read and display string has been set.
        print("Loaded.");
    }
}
