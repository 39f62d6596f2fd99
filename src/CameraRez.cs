/*
 * Keeps the rendered picture at a fixed aspect ratio inside whatever window size the player
 * picked, by letterboxing or pillarboxing every camera's viewport rect. A single persistent
 * instance loads the saved size index and fullscreen flag in Awake. It applies them through a
 * coroutine that derives scaleHeight and scaleWidth from the window one frame later. Each frame,
 * in OnPreCull on the black camera it adds to itself, the cameras are found again and their
 * first-seen rects, kept in CamRects, are squeezed into the centred area. Scene changes drop
 * cameras that no longer exist from that cache, and quitting saves the settings.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

///Change resolution of whole game, not just window size.
public class CameraRez : MonoBehaviour
{
    [Tooltip("Cameras on excluded layers won't be scaled.")]
    [SerializeField]
    private LayerMask exclusions;

    /// <summary>
    /// Shared by all the static members; the static properties that read Instance throw until an
    /// instance has run Awake.
    /// </summary>
    private static CameraRez Instance;
    /// <summary>
    /// Fraction of the window height the game area uses when below 1; scaleWidth is its reciprocal,
    /// so at most one of the two is below 1 and both are 1 when the aspect matches.
    /// </summary>
    private static float scaleHeight;
    private static float scaleWidth;
    [SerializeField]
    private Vector2 aspectRatio = new Vector2(16, 9);
    [SerializeField]
    private Vector2[] sizes = new Vector2[]
    {
              new Vector2(640, 360),  //360p
              new Vector2(960, 540),  //540p
              new Vector2(1280, 720), //720p
              new Vector2(1600, 900), //900p
              new Vector2(1920, 1080) //1080p
    };
    private static Vector2 currentSize;
    public static bool FullScreen { get; set; }
    public static int SizeIndex { get; private set; }
    public static int SizeCount => Instance.sizes.Length;
    [Tooltip("Sizes index to use if prefs key doesn't exist.")]
    [SerializeField]
    private int initialSizeIndex = 2;
    /// <summary>
    /// Example: a 1920x1200 window with a 16:9 target gives scaleHeight 0.9 and scaleWidth about
    /// 1.11, clamped to 1, so the area is 1920x1080 and OffsetY is 60.
    /// </summary>
    public static int ScreenWidth => Mathf.CeilToInt(Screen.width * Mathf.Clamp01(scaleWidth));
    public static int ScreenHeight => Mathf.CeilToInt(Screen.height * Mathf.Clamp01(scaleHeight));
    public static int OffsetX => (Screen.width - ScreenWidth) / 2;
    public static int OffsetY => (Screen.height - ScreenHeight) / 2;
    public static Rect ScreenRect => new Rect(OffsetX, OffsetY, ScreenWidth, ScreenHeight);
    /// <summary>
    /// Relative to the bottom-left of the game area; the area is centred, so the same offset also
    /// works from the top-left for ScreenRect in GUI code.
    /// </summary>
    public static Vector2 MousePosition => new Vector2(Input.mousePosition.x - OffsetX, Input.mousePosition.y - OffsetY);

    private static Camera[] allCameras;
    private static Camera boxCamera;
    /// <summary>
    /// Rect each camera had when first seen, so scaling always starts from it instead of
    /// compounding every frame.
    /// </summary>
    private static Dictionary<Camera, Rect> CamRects = new Dictionary<Camera, Rect>();
    private static string prefSize = "ScreenSize";
    private static string prefFull = "Screenmanager Is Fullscreen mode";
    private static string[] sizeLabels;

    [SerializeField][Tooltip("Expected number of cameras ever present in a scene. Allocation occurs if cameras exceed this number.")]
    private int cameraCountBuffer = 5;

    private void Awake()
    {
        // Later copies destroy themselves, so only the first instance persists across scenes.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        //Set starting point and load saved values
        SizeIndex = Mathf.Clamp(PlayerPrefs.GetInt(prefSize, initialSizeIndex), 0, sizes.Length - 1);
        currentSize = sizes[SizeIndex];
        FullScreen = PlayerPrefs.GetInt(prefFull, 0) > 0;

        // Abs guards a negative inspector value, and the extra slot leaves room; FindCameras grows
        // the array if more cameras exist.
        allCameras = new Camera[Mathf.Abs(cameraCountBuffer) + 1];

        // Renders nothing (culling mask 0) and clears to black at the lowest depth, so the bars
        // outside the scaled rects are black; being a camera on this object also makes OnPreCull
        // run here.
        boxCamera = gameObject.AddComponent<Camera>();
        boxCamera.clearFlags = CameraClearFlags.SolidColor;
        boxCamera.backgroundColor = Color.black;
        boxCamera.cullingMask = 0;
        boxCamera.farClipPlane = 0.4f;
        boxCamera.depth = -1000;
        boxCamera.useOcclusionCulling = false;

        sizeLabels = new string[sizes.Length];
        for (int i = 0; i < sizes.Length; i++)
        {
            sizeLabels[i] = sizes[i].x + "x" + sizes[i].y;
        }
    }

    private void Start()
    {
        SetResolution();
    }

    private void OnEnable()
    {
        SceneManager.activeSceneChanged += OnSceneChanged;
    }

    private void OnDisable()
    {
        SceneManager.activeSceneChanged -= OnSceneChanged;
    }

    private void OnSceneChanged(Scene oldScene, Scene newScene)
    {
        RemoveOldCameraReferences();
    }

    private void OnPreCull()
    {
        // Reapplies when the real fullscreen state differs from the FullScreen flag, whether it
        // was changed by the platform or by setting the flag.
        if (Screen.fullScreen != FullScreen)
        {
            SetResolution();
        }
        ScaleCameras();
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt(prefSize, SizeIndex);
        PlayerPrefs.SetInt(prefFull, FullScreen ? 1 : 0);
    }

    public static string GetSizeLabel(int index)
    {
        return sizeLabels[index];
    }

    /// <summary>
    /// -1 keeps the current index; a value must be below SizeCount. The coroutine runs on the
    /// instance because a static method cannot start one.
    /// </summary>
    public static void SetResolution(int newSizeIndex = -1)
    {
        Instance.StartCoroutine(Instance.CoSetResolution(newSizeIndex));
    }
    private IEnumerator CoSetResolution(int newSizeIndex)
    {
        if (newSizeIndex > -1)
        {
            SizeIndex = newSizeIndex;
        }
        currentSize = sizes[SizeIndex];
        Screen.SetResolution((int)currentSize.x, (int)currentSize.y, FullScreen);
        // Screen.SetResolution takes effect at the end of the frame, so the aspect is measured
        // after waiting one frame.
        yield return null;
        float targetAspect = aspectRatio.x / aspectRatio.y;
        float windowAspect = (float)Screen.width / Screen.height;
        scaleHeight = windowAspect / targetAspect;
        scaleWidth = 1 / scaleHeight;
    }
    
    private static void ScaleCameras()
    {
        int camCount = FindCameras();
        for (int i = 0; i < camCount; i++)
        {
            // OR-ing in the camera's layer bit leaves the mask unchanged only when that bit is
            // already set, that is, when the layer is excluded.
            if ((Instance.exclusions | (1 << allCameras[i].gameObject.layer)) == Instance.exclusions
                || allCameras[i] == boxCamera)
            {
                continue;
            }

            if (!CamRects.ContainsKey(allCameras[i]))
            {
                CamRects.Add(allCameras[i], allCameras[i].rect);
            }

            Rect rect = CamRects[allCameras[i]];

            // Example: with scaleHeight 0.9 a full rect (0,0,1,1) becomes y 0.05 and height 0.9, a
            // centred band with 5% bars above and below.
            if (scaleHeight < 1.0f)
            {
                rect = new Rect(rect.x,
                                (1 - scaleHeight) / 2f + rect.y * scaleHeight,
                                rect.width,
                                scaleHeight * rect.height);
            }

            // Example: a 2560x1080 window gives scaleWidth 0.75, so a full rect becomes x 0.125
            // and width 0.75.
            if (scaleWidth < 1.0f)
            {
                rect = new Rect((1 - scaleWidth) / 2f + rect.x * scaleWidth,
                                rect.y,
                                scaleWidth * rect.width,
                                rect.height);
            }

            allCameras[i].rect = rect;
        }
    }

    private static void RemoveOldCameraReferences()
    {
        int camCount = FindCameras();

        // Keys are copied first because the dictionary cannot be changed while its keys are being
        // enumerated.
        List<Camera> RemovableKeys = new List<Camera>(CamRects.Keys);
        for (int c = 0; c < RemovableKeys.Count; c++)
        {
            bool keyStillExists = false;
            for (int s = 0; s < camCount; s++)
            {
                if (RemovableKeys[c] == allCameras[s])
                {
                    keyStillExists = true;
                    break;
                }
            }
            if (!keyStillExists)
            {
                CamRects.Remove(RemovableKeys[c]);
            }
        }
    }

    /// <summary>
    /// Reuses one array and grows it only when there are more cameras than slots; only the first
    /// returned count of entries are valid.
    /// </summary>
    private static int FindCameras()
    {
        int allcameraCount = Camera.allCamerasCount;
        if (allCameras.Length < allcameraCount)
        {
            allCameras = new Camera[allcameraCount];
        }
        return Camera.GetAllCameras(allCameras);
    }
}
