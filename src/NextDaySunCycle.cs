/*
 * Plays a timed day-change animation. It darkens and then brightens soil tiles, grass, their
 * descendants and the skybox, and scrolls a sun image. DoSunCycle starts it and Update steps it
 * each frame. When the time runs out, Reset restores white, resets the image offset and turns
 * GameManager controls back on. Start records each tracked renderer's original color so tints
 * multiply that stored value rather than compounding. GetOriginalColor lets other components read
 * the stored color while the cycle runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NextDaySunCycle : MonoBehaviour
{
    [SerializeField]
    public float SunCycleTime = 1.5f;
    [SerializeField]
    public GameObject SunCycleImage;

    private bool doRotate = false;
    private float timeToRotate;
    private List<SunCycleGameObject> suncycleGameObjects;
    private GameObject suncycleSkybox;
    private Color currentColor;
    private float colorPerSecond;
    private float uvPerSecond;

    struct SunCycleGameObject
    {
        public GameObject gameObject;
        public Color originalColor;
    };

    public void DoSunCycle()
    {
        timeToRotate = SunCycleTime;
        doRotate = true;
    }

    public bool IsDoSunCycle()
    {
        return doRotate;
    }

    public Color GetOriginalColor(GameObject gameObject)
    {
        for (int i = 0; i < suncycleGameObjects.Count; ++i)
        {
            if (gameObject.GetInstanceID() == suncycleGameObjects[i].gameObject.GetInstanceID())
            {
                return suncycleGameObjects[i].originalColor;
            }
        }

        return gameObject.GetComponent<Renderer>().material.color;
    }

    private void Awake()
    {
        currentColor = Color.white;
        // Rates are fixed from SunCycleTime here. With 1.5 s, colorPerSecond is about 1.67, so red
        // and green drop about 1.25 in the first half. They sit clamped at 0 for a while, then
        // climb back to 1. uvPerSecond moves the image one full unit per cycle.
        colorPerSecond = (1.0f / SunCycleTime) * 2.5f;
        uvPerSecond = 1.0f / SunCycleTime;
    }

    private void Start()
    {
        suncycleGameObjects = new List<SunCycleGameObject>();
        suncycleSkybox = GameObject.Find("SkyBox");
        // Tracked objects are all SoilTile-tagged objects plus the object named Grass; the queue
        // below adds all their descendants.
        List<GameObject> objList = new List<GameObject>(GameObject.FindGameObjectsWithTag("SoilTile"));
        objList.Add(GameObject.Find("Grass"));

        while(objList.Count > 0)
        {
            GameObject obj = objList[0];
            objList.RemoveAt(0);
            Renderer renderer = obj.GetComponent<Renderer>();

            if (renderer)
            {
                Material material = renderer.material;

                if(material)
                {
                    SunCycleGameObject suncycleGameObject;
                    suncycleGameObject.gameObject = obj;
                    suncycleGameObject.originalColor = material.color;
                    suncycleGameObjects.Add(suncycleGameObject);
                }
            }

            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                objList.Add(obj.transform.GetChild(i).gameObject);
            }
        }
    }

    void Update()
    {
        if (doRotate)
        {
            // The sign flips halfway through: while at least half the time remains the color
            // darkens, and after that it brightens.
            float delta = colorPerSecond * Time.deltaTime * (timeToRotate >= (SunCycleTime / 2) ? -1 : 1);
            currentColor.r += delta;
            currentColor.g += delta;
            SetColor(currentColor);
            if (SunCycleImage)
            {
                SetSunCycleImgOffset(SunCycleImage.GetComponent<RawImage>().uvRect.y - uvPerSecond * Time.deltaTime);
            }
            timeToRotate -= Time.deltaTime;
            if (timeToRotate <= 0.0f)
            {
                Reset();
            }
        }
    }
    
    void Reset()
    {
        doRotate = false;
        SetColor(Color.white);
        SetSunCycleImgOffset(0.5f);
        GameObject.Find("GameManager").GetComponent<GameManager>().controlsEnabled = true;
    }

    void SetColor(Color color)
    {
        // Clamping also writes back into currentColor, so Update's next step starts from the
        // clamped value rather than a negative one.
        currentColor = new Color(
            Mathf.Min(1.0f, Mathf.Max(color.r, 0.0f)),
            Mathf.Min(1.0f, Mathf.Max(color.g, 0.0f)),
            Mathf.Min(1.0f, Mathf.Max(color.b, 0.0f)),
            Mathf.Min(1.0f, Mathf.Max(color.a, 0.0f)));

        foreach (SunCycleGameObject go in suncycleGameObjects)
        {
            // Multiplying by the stored original keeps frames from compounding, and a white
            // currentColor restores each original exactly.
            go.gameObject.GetComponent<Renderer>().material.color = currentColor * go.originalColor;
        }

        // Uses the argument's red channel. At r=0 the sky is (0.1, 0.1, 0.2), and at r=1 it is
        // white.
        float m = (1.0f - color.r) * 0.1f + color.r;
        float x = (1.0f - color.r) * 0.2f + color.r;
        Color skyColor = new Color(m, m, x, 1.0f);
        suncycleSkybox.GetComponent<Renderer>().material.color = skyColor;
    }

    void SetSunCycleImgOffset(float y)
    {
        if (SunCycleImage)
        {
            Rect rect = SunCycleImage.GetComponent<RawImage>().uvRect;
            rect.y = y;
            SunCycleImage.GetComponent<RawImage>().uvRect = rect;
        }
    }
}
