/*
 * Handles a collectible figure that lights up when the player, or a figure that is already lit,
 * touches it. Start finds the scene managers, tints the particles and glow sprites with the color
 * picked by colorSelect, and turns on one of three random decorations. LightUp marks the figure
 * lit, plays effects, lowers the GameManager's remaining-figure count, adds score and activates
 * any FigureProp child. Figures link through lastFigure and nextFigure. Once both ends of a link
 * are lit, a LineRenderer line grows toward nextFigure. FixedUpdate then keeps the line attached,
 * or reshapes it while the Cat reports Freeze.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class Figure : MonoBehaviour
{
    /// <summary>
    /// LightUp sets this and nothing here clears it. The collision handlers read it so that a
    /// figure lights only once, and so that lit figures can pass light on to their neighbours.
    /// </summary>
    public bool isActiveted = false;
    [SerializeField] private GuideEnum guideType = GuideEnum._color;
    [SerializeField] private string guideText;
    [SerializeField] private Sprite[] spriteAll;
    public ColorSelect colorSelect = ColorSelect.Yellow;
    private Color figureColor;
    private GameObject particles;
    private SoundPlayer soundPlayer;
    private GameManager gameManager;
    private SpriteAtlas figuresAtlas3;
    /// <summary>
    /// The previous figure in the chain reads this to color the far end of its connecting line.
    /// </summary>
    public Color FigureColor
    {
        get { return figureColor; }
    }

    private SpriteRenderer spriteRenderer;
    private SpriteRenderer[] figureLight;
    private LineRenderer lineRenderer;
    private Cat catPlay;
    private string spriteName;

    /// <summary>
    /// Each figure draws only the line toward nextFigure. Lighting a figure also asks lastFigure to
    /// draw its line toward this one, so the link appears whichever end lights second.
    /// </summary>
    public Figure lastFigure;
    public Figure nextFigure;

    FigureProp figureProp;
    // Start is called before the first frame update
    void Start()
    {
        catPlay = FindObjectOfType<Cat>();
        figuresAtlas3 = Resources.Load<SpriteAtlas>("figures3"); 

        soundPlayer = FindObjectOfType<SoundPlayer>();
        gameManager = FindObjectOfType<GameManager>();

        // The colorSelect value indexes GameFunc.figureColor, so it must stay within that array's
        // five entries.
        figureColor = GameFunc.figureColor[(int)colorSelect];
        particles = transform.Find("Particles").gameObject;

        ParticleSystem[] particlesFigure = particles.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particlesFigure.Length; i++)
        {
            // Each system copies the figure's scale and color. Except for the one named Light, its
            // start-size bounds are divided by the x scale, so a bound of 0.4 on a figure scaled 2
            // becomes 0.2.
            particlesFigure[i].transform.localScale = this.transform.localScale;
            var main = particlesFigure[i].main;
            main.startColor = figureColor;
            if (particlesFigure[i].name != "Light")
                main.startSize = new ParticleSystem.MinMaxCurve(main.startSize.constantMax / this.transform.localScale.x, main.startSize.constantMin / this.transform.localScale.x);
        }
        // The glow sprites start fully transparent in the figure color, and FigureLightShow later
        // fades them in.
        figureLight = transform.Find("light").GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer light in figureLight)
        {
            Color color = figureColor;
            color.a = 0f;
            light.color = color;
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
        lineRenderer = GetComponent<LineRenderer>();
        spriteRenderer.color = Color.white;
        // The base sprite name is saved so FigureLightLetter can look up atlas sprites named base
        // and base plus "_1".
        spriteName = spriteRenderer.sprite.name;

        // The integer Random.Range excludes its maximum, so this picks 1, 2 or 3, and children
        // decorate/1 to decorate/3 must exist.
        string decorateName = "decorate/" + Random.Range(1, 4);
        GameObject decorate = transform.Find(decorateName).gameObject;
        decorate.SetActive(true);
        figureProp = GetComponentInChildren<FigureProp>();
    }

    /// <summary>
    /// Star contacts are ignored. An unlit figure lights only when it touches a Player-tagged
    /// object or another Figure that is already lit.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Star") return;
        if (!isActiveted)
        {
            if (collision.gameObject.tag != "Player" && !collision.gameObject.GetComponent<Figure>().isActiveted) return;
            LightUp(collision.gameObject);
        }
    }
    /// <summary>
    /// The same check runs on Stay, so a figure that already rests against a neighbour still lights
    /// when that neighbour lights later.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Star") return;
        if (!isActiveted)
        {
            if (collision.gameObject.tag != "Player" && !collision.gameObject.GetComponent<Figure>().isActiveted) return;
            LightUp(collision.gameObject);
        }
    }

    public void LightUp(GameObject other)
    {
        soundPlayer.PlaySound("figure");

        isActiveted = true;
        if (particles != null)
        {
            particles.SetActive(true);
            StartCoroutine("FigureLightShow");
            StartCoroutine("FigureLightLetter");
        }

        // The collision handlers skip lit figures, so contact lowers the remaining count only once
        // per figure.
        gameManager.figures--;
        gameManager.SetGuideText(guideType, guideText);

        // Player contact scores 15. Being lit by another figure scores 20 and also raises maxScore
        // by 5.
        if (other.tag == "Player")
        {
            gameManager.score += 15;

        }
        else
        {
            gameManager.score += 20;
            gameManager.maxScore += 5;
        }
        if (lineRenderer != null)
        {
            // StartSexian2 on this figure draws toward nextFigure, and on lastFigure it draws
            // toward this one. Each call does nothing unless both ends are lit.
            lineRenderer.widthMultiplier = 1;
            StartSexian2();

            if (lastFigure != null)
            {
                lastFigure.StartSexian2();
            }

        }

        if(figureProp!=null)figureProp.ActivationProp();
    }
    /// <summary>
    /// Runs 30 steps of 0.02 s, setting alpha to (i+1)/30, so the glow reaches full opacity after
    /// about 0.6 s.
    /// </summary>
    IEnumerator FigureLightShow()
    {
        for (int i = 0; i < 30; i++)
        {
            yield return new WaitForSeconds(0.02f);
            foreach (SpriteRenderer light in figureLight)
            {
                Color color = figureColor;
                color.a = (i + 1) / 30f;
                light.color = color;
            }
        }
    }
    /// <summary>
    /// Runs five steps of 0.05 s. Even steps (0, 2, 4) show the variant sprite and odd steps show
    /// the base sprite, so it ends on the variant. A non-empty spriteAll needs at least two
    /// entries.
    /// </summary>
    IEnumerator FigureLightLetter()
    {  
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.05f);
            if(spriteAll.Length!=0)
            {
                if (i%2==0)
                    spriteRenderer.sprite = spriteAll[1];
                else
                    spriteRenderer.sprite = spriteAll[0];

            }
            else if (i%2 == 0)
            {
                spriteRenderer.sprite = figuresAtlas3.GetSprite(spriteName+"_"+1);
            }
            else
            {
                spriteRenderer.sprite = figuresAtlas3.GetSprite(spriteName);
            }
        }
    }
    IEnumerator OutLineClose2()
    {
        for (int i = 0; i < 20; i++)
        {

            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
        spriteRenderer.material = LevelResources.instance.outlineMaterials[5];
        spriteRenderer.color = Color.white;
    }

    void OutLineClose()
    {
        spriteRenderer.material = LevelResources.instance.outlineMaterials[5];
        spriteRenderer.color = Color.white;
    }

    /// <summary>
    /// The value is 1 while the Cat is frozen and 2 right after the freeze ends. ShowLineRenderer2
    /// sets it to 3, after which the line follows both figures every physics step.
    /// </summary>
    private int freeze = 0;
    private void FixedUpdate()
    {
        if (catPlay.Freeze)
        {
            freeze = 1;
            // While frozen, points 1 to 3 sit on nextFigure, so the line is a straight segment
            // between the two figures.
            if (nextFigure != null && lineRenderer != null)
            {
                lineRenderer.SetPosition(0, this.transform.position);
                lineRenderer.SetPosition(1, nextFigure.transform.position);
                lineRenderer.SetPosition(2, nextFigure.transform.position);
                lineRenderer.SetPosition(3, nextFigure.transform.position);
            }
            return;
        }

        // On the first step after a freeze, all four points collapse onto this figure. State 2
        // then stops further updates until the line grows again.
        if (nextFigure != null && lineRenderer != null)
            if (freeze == 1)
            {
                freeze = 2;
                lineRenderer.SetPosition(0, this.transform.position);
                lineRenderer.SetPosition(1, this.transform.position);
                lineRenderer.SetPosition(2, this.transform.position);
                lineRenderer.SetPosition(3, this.transform.position);
            }
        if (freeze == 3 && nextFigure != null && lineRenderer != null)
        {
            lineRenderer.SetPosition(0, this.transform.position);
            // The four points are placed at 0, 1/4, 1/2 and the full distance to nextFigure.
            lineRenderer.SetPosition(1, this.transform.position + (nextFigure.transform.position - this.transform.position) / 4);
            lineRenderer.SetPosition(2, this.transform.position + (nextFigure.transform.position - this.transform.position) / 2);
            lineRenderer.SetPosition(3, nextFigure.transform.position);
            return;
        }
    }
    public void StartSexian2()
    {
        // Both figures must be lit. Each line end takes its figure's color with alpha set to 0.
        if (nextFigure != null && lineRenderer != null && isActiveted && nextFigure.isActiveted)
        {
            Color color = figureColor;
            color.a = 0f;
            lineRenderer.startColor = color;
            color = nextFigure.FigureColor;
            color.a = 0f;
            lineRenderer.endColor = color;
            StartCoroutine("ShowLineRenderer2");
        }
    }
    /// <summary>
    /// Runs 20 steps of about 0.016 s. At step i, points 1, 2 and 3 sit at (i+1)/80, (i+1)/40 and
    /// (i+1)/20 of the way, so the last step gives 1/4, 1/2 and full, which matches the freeze == 3
    /// layout.
    /// </summary>
    IEnumerator ShowLineRenderer2()
    {
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(0.016f);

            Vector3 from = this.transform.position;
            lineRenderer.SetPosition(0, from);

            Vector3 to = nextFigure.transform.position-from;
            lineRenderer.SetPosition(1, transform.position + to.normalized * to.magnitude*(i+1)  /80);
            lineRenderer.SetPosition(2, transform.position + to.normalized * to.magnitude * (i + 1)/40);

            Vector3 from2 = this.transform.position + to.normalized * to.magnitude * (i + 1) / 20;
            lineRenderer.SetPosition(3, from2);
        }
        freeze = 3;
    }
}
