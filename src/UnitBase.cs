/*
 * Base component for units. Awake caches the Animator, Rigidbody2D and SpriteRenderer, so
 * subclasses overriding Awake or Start must call the base. It holds the shared health, speed,
 * jump, damage-toggle and adversary state. SetFade resets a fade-out, and FadeDie, called every
 * frame, lowers the sprite alpha and then deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UnitBase : MonoBehaviour
{
    Animator _animator;
    Rigidbody2D _rigidbody2D;
    SpriteRenderer _spriteRenderer;
    internal Vector3 rot;
    [SerializeField]
    public bool playGame;
    [SerializeField]
    protected float hp;
    [SerializeField]
    protected float moveSpeed;
    public int jumping;
    Color fadeColor;
    protected Vector2 power;
    protected Transform lifeObj;
    [SerializeField]
    protected bool damageCheck;
    float start, end, time;
    public bool fadeOn;
    public Animator Ani
    {
        get { return _animator; }
    }

    public Rigidbody2D Rigid2D
    {
        get { return _rigidbody2D; }
    }

    public SpriteRenderer SpriteRender
    {
        get { return _spriteRenderer; }
    }

    public float HP
    {
        get { return hp; }
        set { hp = value; }
    }

    public float MoveSpeed
    {
        set { moveSpeed = value; }
    }

    public GameObject Life
    {
        get { return lifeObj.gameObject; }
    }

    public Image myHpbar;
    public Vector2 hpPosition;
    public List<UnitBase> adversary;
    public float accumulationDamage;
    public string myName;
    public string myName2 = "";
    public int myNumber;


    public bool rescueOn;
    public int myState;
    protected virtual void Awake()
    {
        _animator = GetComponent<Animator>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // The (0, 180, 0) rotation is the left-facing angle Player applies.
        rot.Set(0f, 180f, 0f);
        // SetFade writes to the SpriteRenderer, so every unit needs one on the same object.
        SetFade();
     
    }

    protected virtual void Start()
    {


    }

    public virtual void SetData<T>(T data)
    {

    }

   

    public virtual void SetDamageCheck(bool on)
    {
        damageCheck = on;
    }
    
    public void SetAdversary(List<UnitBase> _adversary)
    {
        if (adversary == null)
            adversary = new List<UnitBase>();
        // The caller's list is stored by reference, so later changes to it show up here.
        adversary = _adversary;
        SetAdversaryData();
    }

    protected virtual void SetAdversaryData()
    {
    }

    public void SetFade()
    {
        fadeOn = false;
        start = 1f;
        end = 0f;
        time = 0f;
        fadeColor = Color.white;
        _spriteRenderer.color = Color.white;
    }
    public void FadeDie(float _fadeTime = 1f)
    {
        // time advances by deltaTime over _fadeTime, so with 0.2 the alpha drops from 1 to 0 in
        // 0.2 s. Lerp clamps at 0, and the next call deactivates the object and sets fadeOn so
        // later calls do nothing until SetFade.
        if (fadeColor.a > 0f && fadeOn == false)
        {
            time += Time.deltaTime / _fadeTime;
            fadeColor.a = Mathf.Lerp(start, end, time);
            _spriteRenderer.color = fadeColor;
        }
        else if (fadeColor.a == 0f && fadeOn == false)
        {
            fadeOn = true;
            gameObject.SetActive(false);

        }

    }
}
