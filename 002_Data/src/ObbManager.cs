/*
 * On start, looks up the Android expansion file folder and logs the main and patch OBB file names
 * found in it. If either file is missing, it asks the downloader to fetch them.
 */
using UnityEngine;

public class ObbManager : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.Text label;

    void Start()
    {
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
        }
        else
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

            // Substring cuts off the folder prefix, so only the part of the path after it is
            // logged.
            Debug.LogWarning("Main = ..." + (mainPath == null ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)));

            Debug.LogWarning("Patch = ..." + (patchPath == null ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));

            if (mainPath == null || patchPath == null)
                GooglePlayDownloader.FetchOBB();
        }
    }

    void DonwloadNextScene(string parameter)
    {
        Application.LoadLevelAsync(Application.loadedLevel + 1);
    }
}
