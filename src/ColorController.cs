/*
 * Fades a sprite between black, white and a dark red evil tint by stepping one brightness value,
 * colorValue, and switches which ObjColor components on this object are active to match. Awake
 * caches components and applies the start color. FixedUpdate runs the fade toward white while
 * isChange is set, the timed fade back to black while isReturn is set, the death fade and the
 * damage blink. Update then copies CurentColor to the renderer. InkHit is the entry point for
 * hits: it starts a color change, or damages a monster that is in its black state. DieThis
 * restores the start color and position, and ObjManager.ResetObj also calls it.
 */
using UnityEngine;

public class ColorController : MonoBehaviour
{
    /// <summary>
    /// Picks the start color in SetStartColor; isEvil is tested first, so it wins when both are
    /// set.
    /// </summary>
    public bool isBlack;
    public bool isEvil;
    public int maxHp;
    /// <summary>
    /// Seconds isReturn must stay set before the fade back to black starts; InkHit with hitChange
    /// overwrites it with 0.
    /// </summary>
    public float returnTime;
    [HideInInspector]
    public bool isChange;

    private int currentHp;

    /// <summary>
    /// Brightness change per second of fade; each ChangeColor call applies it three times, once per
    /// color channel, so 0.5 at a 0.02 s step moves colorValue by 0.03.
    /// </summary>
    public float changeTime = 0.5f;

    /// <summary>
    /// When set, the fade back to black starts at once instead of waiting for returnTime.
    /// </summary>
    public bool noReturn;

    /// <summary>
    /// Makes InkHit toggle between black and white instead of taking the damage path.
    /// </summary>
    public bool hitChange;

    [HideInInspector]
    public bool isReturn;

    /// <summary>
    /// Shared brightness from 0 (black) to 1 (white), 0.2 for evil; it feeds every channel during
    /// fades and the red channel during the death fade.
    /// </summary>
    private float colorValue;

    private float checkTime;

    /// <summary>
    /// Every ObjColor component on this object; SetObjColor enables the one whose type name
    /// matches.
    /// </summary>
    private ObjColor[] thisType;

    /// <summary>
    /// GetComponentsInChildren includes this object's own ColorController as well as those of its
    /// children.
    /// </summary>
    private ColorController[] childColor;

    private ColorController parentColor;

    public bool isMonster;
    public bool isDie;

    [HideInInspector]
    public SpriteRenderer thisRender;
    /// <summary>
    /// Alpha for the death fade; DieThis resets it to 1.
    /// </summary>
    private float thisA = 1f;

    [HideInInspector]
    public Color CurentColor;

    private bool isPanret;

    private float damageTime;
    private bool isDamage;

    private bool startOn;

    /// <summary>
    /// Makes InkHit set isChange even for attack hits or evil objects.
    /// </summary>
    public bool hitAndChange;

    /// <summary>
    /// Set only when the object starts white; DieThis uses it to restore white.
    /// </summary>
    private bool isWhite;

    /// <summary>
    /// Position at Awake, restored by DieThis.
    /// </summary>
    private Vector2 start;
    private SoundController thisSound;

    /// <summary>
    /// The ObjColor list and the renderer are cached before SetStartColor, because that method
    /// reads both.
    /// </summary>
    private void Awake()
    {
        thisType = GetComponents<ObjColor>();
        start = transform.position;
        childColor = GetComponentsInChildren<ColorController>();
        thisSound = GetComponent<SoundController>();
        currentHp = maxHp;
        thisRender = GetComponent<SpriteRenderer>();
        if(thisRender != null) CurentColor = thisRender.color;
        if(transform.parent != null)
        {
            parentColor = transform.parent.GetComponent<ColorController>();
            isPanret = true;
        }
        SetStartColor();
        startOn = true;
    }

    // Start is called before the first frame update
    void Start()
    {
       
    }
    /// <summary>
    /// Evil is tested before black, and neither flag means white.
    /// </summary>
    private void SetStartColor()
    {
        if (isEvil)
        {
            colorValue = 0.2f;
            if (thisRender != null) CurentColor = new Color(0.2f, 0f, 0f);
            if (childColor != null) ChildColorControll("EvilColor");
            else if (parentColor != null) ParentColorControll("EvilColor");
            SetObjColor("EvilColor");
        }

        else if(isBlack)
        {
            colorValue = 0f;
            if (thisRender != null) CurentColor = new Color(0f, 0f, 0f);
            if (childColor != null) ChildColorControll("BlackColor");
            else if (parentColor != null) ParentColorControll("BlackColor");
            SetObjColor("BlackColor");
        }
        else
        {
            isWhite = true;
            colorValue = 1f;
            if (thisRender != null) CurentColor = new Color(1f, 1f, 1f);
            if (childColor != null) ChildColorControll("WhiteColor");
            else if (parentColor != null) ParentColorControll("WhiteColor");
            SetObjColor("WhiteColor");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The renderer's color always comes from CurentColor, so a direct change to
        // thisRender.color is overwritten on the next frame.
        if (thisRender != null) thisRender.color = CurentColor;
    }

    private void FixedUpdate()
    {
        if (isChange && !isEvil)
        {
            ChangeColor("WhiteColor");
            if(thisSound != null) thisSound.PlaySound("ColorChange");
            // An object that starts black is scheduled to return right away, so its return timer
            // counts while it is still brightening.
            if (isBlack)
                isReturn = true;
        }
        if (isReturn)
        {
            if(!noReturn)
            {
                // checkTime counts up from the first step with isReturn set, and is only reset
                // when the object reaches full black.
                checkTime += Time.deltaTime;

                if(checkTime >= returnTime)
                {
                    ChangeColor("BlackColor");
                }
            }
            else
            {
                ChangeColor("BlackColor");
            }
        }
        if (isDie)
        {
            // Green and blue are 0, so the sprite fades tinted red; with changeTime 0.5 alpha
            // drops by one unit per second, so the object vanishes in about a second and then
            // DieThis runs.
            CurentColor = new Color(colorValue, 0f, 0f, thisA -= Time.deltaTime * (changeTime * 2f));
            if (thisA <= 0f)
                DieThis();
        }
        if(isDamage)
        {
            // Evil objects leave FixedUpdate here without the blink, and their isDamage flag stays
            // set.
            if (isEvil)
                return;

            // The blink hides the sprite for 0.1 s and then shows it again at full alpha.
            CurentColor = new Color(colorValue, colorValue, colorValue, 0f);
            damageTime += Time.deltaTime;
            if(damageTime >= 0.1f)
            {
                CurentColor = new Color(colorValue, colorValue, colorValue, 1f);
                damageTime = 0f;
                isDamage = false;
            }
        }
    }

    /// <summary>
    /// Advances a fade by one step per call and finishes it once colorValue reaches its limit.
    /// Nothing happens without a renderer or on evil objects, and "BlackColor" only acts while
    /// isBlack is set.
    /// </summary>
    public void ChangeColor(string color)
    {
        if (isEvil)
            return;
        if(thisRender != null && color == "WhiteColor")
        {
            CurentColor = new Color(colorValue += Time.deltaTime*changeTime, colorValue += Time.deltaTime * changeTime, colorValue += Time.deltaTime * changeTime);
            if(colorValue >= 1f)
            {
                colorValue = 1f;
                CurentColor = Color.white;
                SetObjColor(color);
                if (childColor != null) ChildColorControll(color);
                if (parentColor != null) ParentColorControll(color);
                // WhiteColor.SettingColor enables every WhiteColor-derived component, including
                // the ones SetObjColor just disabled because their exact type name is a subclass
                // name.
                transform.GetComponent<WhiteColor>().SettingColor();
                isChange = false;
            }
        }
        else if(thisRender != null && color == "BlackColor" && isBlack)
        {
            CurentColor = new Color(colorValue -= Time.deltaTime * changeTime, colorValue -= Time.deltaTime * changeTime, colorValue -= Time.deltaTime * changeTime);
            if (colorValue <= 0f)
            {
                colorValue = 0f;
                CurentColor = Color.black;
                SetObjColor(color);
                if (childColor != null) ChildColorControll(color);
                if (parentColor != null) ParentColorControll(color);
                // Reaching black clears the return timer and flag and restores full health.
                checkTime = 0f;
                isReturn = false;
                currentHp = maxHp;
                transform.GetComponent<BlackColor>().SettingColor();
                isChange = false;
            }
        }
    }

    /// <summary>
    /// Matching uses the exact runtime type name, so a subclass such as WhiteGear does not count as
    /// "WhiteColor" and is disabled here.
    /// </summary>
    public void SetObjColor(string color)
    {
        if (thisType == null)
            return;

        for(int i = 0; i < thisType.Length; ++i)
        {
            if(thisType[i].GetType().ToString() == color)
            {
                thisType[i].enabled = true;
                thisType[i].isOn = true;
                thisType[i].SettingColor();
            }
            else
            {
                thisType[i].enabled = false;
                thisType[i].isOn = false;
            }
        }
    }

    private void ChildColorControll(string color)
    {
        foreach(var a in childColor)
        {
            a.SetObjColor(color);
        }
    }

    private void ParentColorControll(string color)
    {
        parentColor.SetObjColor(color);
    }

    /// <summary>
    /// Hits are ignored while either fade is running.
    /// </summary>
    public virtual void InkHit(int damage = 1, bool attack = false)
    {
        if (isChange || isReturn)
        {
            return;
        }

        if (hitChange)
        {
            if (isBlack)
            {
                isBlack = false;
                isChange = true;
                return;
            }
            // For an object with BossSwitchColor, a hitChange hit on a non-black object does
            // nothing.
            if (GetComponent<BossSwitchColor>() != null) return;

            isBlack = true;
            // A returnTime of 0 starts the fade to black on the next fixed step.
            returnTime = 0f;
            isReturn = true;
            return;
        }
      

        // Damage applies only to attack hits on monsters whose BlackColor component is on.
        if(attack && isMonster)
        {
           BlackColor b =  GetComponent<BlackColor>();
            if(b.isOn)
            {
                // The upper bound is exclusive, so this plays "Damage1" or "Damage2".
                int ram = Random.Range(1, 3);
                if (thisSound != null) thisSound.PlaySound("Damage" + ram);
                isDamage = true;
                currentHp -= damage;
                if(currentHp <= 0)
                {
                    // Turning off the collider stops further hits during the death fade; DieThis
                    // turns it back on.
                    GetComponent<Collider2D>().enabled = false;
                    Animator ani = GetComponent<Animator>();
                    if(ani != null)
                    {
                        ani.Play("Death");
                        if (thisSound != null) thisSound.PlaySound("Death");
                    }
                    Robot2Move r = GetComponent<Robot2Move>();
                    if (r != null)
                        r.ChildFalse(false);
                    isDie = true;
                    GoBossStage.Instance.DieMonster(this);
                }
            }
        }
        // This reads as (!attack && !isEvil) || hitAndChange: a plain hit starts whitening on
        // non-evil objects, while an attack hit does so only with hitAndChange.
        if (!attack && !isEvil || hitAndChange)
        {
            isChange = true;
        }
    }

    /// <summary>
    /// Restores health, alpha, collider, color and position to their start-like state. FixedUpdate
    /// calls it when the death fade ends, and ObjManager.ResetObj calls it on reset.
    /// </summary>
    public virtual void DieThis()
    {
        currentHp = maxHp;
        thisA = 1f;
        if (GetComponent<Collider2D>() != null) GetComponent<Collider2D>().enabled = true;
        if (isWhite)
        {
            isBlack = false;
            isEvil = false;
            GetComponent<WhiteColor>().SettingColor();
            colorValue = 1f;
            CurentColor = new Color(1f, 1f, 1f, 1f);
        }

        else if (isEvil)
        {
            EvilColor e = GetComponent<EvilColor>();
            if(e != null) e.SettingColor();
            colorValue = 0.2f;
            CurentColor = new Color(0.2f, 0f, 0f, 1f);
        }
        else if (isBlack)
        {
            GetComponent<BlackColor>().SettingColor();
            CurentColor = new Color(0f, 0f, 0f, 1f);
            colorValue = 0f;
        }
        // Only a monster that actually died hides its parent object; resetting a living one leaves
        // the parent active.
        if(isMonster && isDie)
        {
            transform.parent.gameObject.SetActive(false);
        }
        transform.position = start;
        isDie = false;
        Robot2Move r2 = GetComponent<Robot2Move>();
        if (r2 != null)
            r2.ChildFalse(true);
    }
    private void OnDisable()
    {
        
    }
}
