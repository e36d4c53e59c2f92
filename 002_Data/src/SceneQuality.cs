using UnityEngine;

public class SceneQuality : MonoBehaviour {
    public string qualityName; // name of this quality setting

    public string[] cameraNames;       // (optional) provide names for as returned by GameObject.name
    public float cameraFarClipPlane = 100; // view distance of camera

    public float fogStartDistance = 90;
    public float fogEndDistance = 100;

    public SceneQuality() {
    }

    void Start() {
        if (InvokeQuality()) {
            print("Invoking Quality Settings: " + qualityName);
        }
    }

    /// <summary>
    /// This script will apply settings to the game if the quality setting matches.
    /// Note: this script will only work after all other game start methods have been called. Use with Script Execution Order.
    /// </summary>
    bool InvokeQuality() {
        // if the game is running in this quality setting
        if ((qualityName.Length > 0) && (qualityName == GetCurrentQualityName())) {
            // find camera gameObjects by name
            // set the camera's view distance
            foreach (string cameraName in cameraNames) {
                GameObject cameraGameObject = GameObject.Find(cameraName);
                if (cameraGameObject != null) {
                    Camera camera = cameraGameObject.GetComponent<Camera>();
                    if (camera != null) { camera.farClipPlane = cameraFarClipPlane; }
                }
            }

            // set fog distance
            RenderSettings.fogStartDistance = fogStartDistance;
            RenderSettings.fogEndDistance = fogEndDistance;

            return true; // indicate succes
        }
        return false; // indicate failure
    }

    string GetCurrentQualityName() {
        int currentLevel = QualitySettings.GetQualityLevel();
        return QualitySettings.names[currentLevel];
    }
}
