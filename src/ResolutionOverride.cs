/*
 * Keeps each active tk2dCamera's resolution override matched to the current screen size, scaled so
 * a 1024x800 layout fits. One instance, kept across scene loads, must exist before the static
 * update method runs. It applies the override at start and again whenever the loaded scene name
 * changes.
 */
using UnityEngine;

public class ResolutionOverride: MonoBehaviour {

  public tk2dCameraResolutionOverride[] resolutions;
  public static float CurrentResolutionScale { get; private set; }
  private static ResolutionOverride instance;
  public int targetFrameRate = 60;
  public float defaultScale = 0.88f;
  private string sceneName;

  void Awake() {
    instance = this;

    DontDestroyOnLoad(this);
  }

  void Start() {
    instance = this;
    // Picks the smaller ratio so both sides fit; for example, 1920x1080 gives min(1.875, 1.35) =
    // 1.35.
    defaultScale = Mathf.Min(Screen.width / 1024f, Screen.height / 800f);
    // resolutions needs at least one entry, because its last entry is overwritten with the screen
    // size.
    instance.resolutions[instance.resolutions.Length - 1].width = Screen.width;
    instance.resolutions[instance.resolutions.Length - 1].height = Screen.height;
    instance.resolutions[instance.resolutions.Length - 1].scale = defaultScale;
    UpdateGUICameraResolutions();
    Application.targetFrameRate = targetFrameRate;
  }

  void Update() {
    instance = this;
    Application.targetFrameRate = targetFrameRate;
      // sceneName starts null, so the first frame also triggers an update.
      if (sceneName != Application.loadedLevelName) {
          UpdateGUICameraResolutions();
          sceneName = Application.loadedLevelName;
      }
  }

  public static void UpdateGUICameraResolutions() {
    if (!instance) {
      Logger.Log("resolution overrides: instance is null!");
      return;
    }
    Logger.Log(Application.loadedLevelName + ": Resolution overrides updated");
    Object[] tk2dCams = FindObjectsOfType(typeof(tk2dCamera));

    instance.defaultScale = Mathf.Min(Screen.width / 1024f, Screen.height / 800f);
    tk2dCameraResolutionOverride[] newRes = new tk2dCameraResolutionOverride[1];
    newRes[0] = new tk2dCameraResolutionOverride();
    newRes[0].width = Screen.width;
    newRes[0].height = Screen.height;
    newRes[0].scale = instance.defaultScale;
    CurrentResolutionScale = instance.defaultScale;
    // Replaces the whole list with one full-screen entry, which each found camera then shares.
    instance.resolutions = newRes;

    for (int i = 0; i < tk2dCams.Length; i++) {
     (tk2dCams[i] as tk2dCamera).resolutionOverride = instance.resolutions;
    }
    TouchManager.Flush();
  }
}
