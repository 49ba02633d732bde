/*
 * Plays a timed splash sequence of three logos, each with a sound, and then switches to the main
 * menu. A single timer marks out a lead-in, one window per logo, and a tail. Within a window the
 * logo fades in, holds, then fades out. Any key press skips straight to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    public CanvasRenderer mireRelLogo;
    public CanvasRenderer wwiseLogo;
    public CanvasRenderer turnipLogo;

    public float fadeSpeed = 1.0f;
    public float inAndOutLength = 0.25f;
    /// <summary>
    /// The inspector keeps each logo window between 2 and 10 seconds, which leaves room for both
    /// fades.
    /// </summary>
    [Range(2.0f,10.0f)]
    public float mireRelLength = 2.0f;
    [Range(2.0f,10.0f)]
    public float wwiseLength = 2.0f;
    [Range(2.0f,10.0f)]
    public float turnipLength = 2.0f;

    // Private Data
    GameStateManager gameStateManager;
    private float timer = 0;

    /// <summary>
    /// Each flag stays true while its logo is still fading in; FadeIn returning false clears it so
    /// the fade-out branch can run.
    /// </summary>
    bool digiFade   = true;
    bool wwiseFade  = true;
    bool turnipFade = true;

    /// <summary>
    /// Playing IDs from AkSoundEngine.PostEvent. A zero ID means the sound has not been posted yet,
    /// so each sound is posted only once.
    /// </summary>
    private uint mirerelSFX;
    private uint wwiseSFX;
    private uint turnipSFX;

    void Awake()
    {
        gameStateManager = GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>();
    }

    // Start is called before the first frame update
    public void Start()
    {
        // All logos start fully transparent so each one only appears through its fade-in.
        mireRelLogo.SetAlpha(0.0f);
        wwiseLogo.SetAlpha(0.0f);
        turnipLogo.SetAlpha(0.0f);

        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.anyKeyDown)
        {
            gameStateManager.SetState(GameStateManager.GameState.mainMenu);
        }

        timer += Time.deltaTime; 
        if (timer >= (inAndOutLength + mireRelLength + wwiseLength + turnipLength + inAndOutLength))
        {
            gameStateManager.SetState(GameStateManager.GameState.mainMenu);
        }

        // Branches are checked from the latest window back. Each window first hides the previous
        // logo, in case its fade-out did not reach zero alpha.
        if (timer >= (inAndOutLength + mireRelLength + wwiseLength + turnipLength))
        {
            turnipLogo.SetAlpha(0.0f);
        }
        else if (timer >= (inAndOutLength + mireRelLength + wwiseLength))
        {
            wwiseLogo.SetAlpha(0.0f);
            if (turnipFade)
            {
                if(turnipSFX == 0)
                    turnipSFX = AkSoundEngine.PostEvent("Play_Turnip", this.gameObject);
                turnipFade = FadeIn(turnipLogo);
            } 
            else if(timer >= inAndOutLength + mireRelLength + wwiseLength + (turnipLength - 0.3f - (1.0f / fadeSpeed)))
            {
                FadeOut(turnipLogo);
            }
        }
        else if (timer >= (inAndOutLength + mireRelLength))
        {
            mireRelLogo.SetAlpha(0.0f);
            if (wwiseFade)
            {
                if(wwiseSFX == 0)
                    wwiseSFX = AkSoundEngine.PostEvent("Play_Wwise", this.gameObject);
                wwiseFade = FadeIn(wwiseLogo);
            } 
            else if(timer >= inAndOutLength + mireRelLength + (wwiseLength - 0.3f - (1.0f / fadeSpeed)))
            {
                FadeOut(wwiseLogo);
            }
        }
        else if (timer >= inAndOutLength)
        {
            if (digiFade)
            {
                if(mirerelSFX == 0)
                    mirerelSFX = AkSoundEngine.PostEvent("Play_MireRel", this.gameObject);
                digiFade = FadeIn(mireRelLogo);
            } 
            else if(timer >= (inAndOutLength + (mireRelLength - 0.3f - (1.0f / fadeSpeed))))
            {
                FadeOut(mireRelLogo);
            }
        }
    }

    /// <summary>
    /// Adds deltaTime * fadeSpeed to the alpha each frame, so a full fade takes 1 / fadeSpeed
    /// seconds. Returns false once the alpha has reached 1.
    /// </summary>
    bool FadeIn(CanvasRenderer renderer)
    {
        if (renderer.GetAlpha() >= 1.0f)
        {
            return false;
        } 
        else
        {
            renderer.SetAlpha(renderer.GetAlpha() + (Time.deltaTime * fadeSpeed));
            return true;
        }
    }

    /// <summary>
    /// The mirror of FadeIn: lowers the alpha at the same rate and returns false once it reaches 0.
    /// </summary>
    bool FadeOut(CanvasRenderer renderer)
    {
        if (renderer.GetAlpha() <= 0.0f)
        {
            return false;
        } 
        else
        {
            renderer.SetAlpha(renderer.GetAlpha() - (Time.deltaTime * fadeSpeed));
            return true;
        }
    }
}
