/*
 * Drives a pooled pursuer that turns toward the player and moves forward each frame while the game
 * is underway, with speed, Hp and turn presets chosen by object name. Collisions and triggers go
 * through DamagePenalty: an ordinary hit outside the two-second window costs one Hp, slows the
 * pursuer and swaps its trail effect. Running out of Hp, or a hit from a "Boom" object or an
 * invincible player, spawns an explosion and calls AgainGames to reset and recycle it. GameManage
 * events also trigger that reset and fade the engine audio.
 */
using DG.Tweening;
using UnityEngine;

public class Trace : MonoBehaviour
{
    [Range(0f, 5f)]
    public float MaxSpeed = 0.8f;
    /// <summary>
    /// Forward distance moved per frame, since Translate is not scaled by deltaTime; hits cut it
    /// and a tween restores it.
    /// </summary>
    float Speed;
    /// <summary>
    /// Seconds left in the post-hit window; while it is positive, ordinary hits cost no Hp.
    /// </summary>
    float DamageInterval;
    int Hp = 3;
    float RoatateValue = 8f;
    Rigidbody rigidbodys;
    GameObject Trailing;
    /// <summary>
    /// Set once the out-of-range icon report has been sent.
    /// </summary>
    bool isOn;
    bool isOnAudio = true;
    /// <summary>
    /// Times and Max hold fade settings from AudioScoures: volume falls by 1/Times per second until
    /// it reaches Max.
    /// </summary>
    float Times;
    float Max;
    bool isAudio;
    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        rigidbodys = transform.GetComponent<Rigidbody>();
        audioSource = transform.GetComponent<AudioSource>();

        // Other names keep the inspector MaxSpeed, Hp 3 and no trail.
        switch (transform.name)
        {
            case "xinjingche":
                Trailing = GameManage.Instance.OnPoolObj("Effect3", Vector3.zero, Quaternion.Euler(180, 0, 0), transform);
                break;
            case "Missile":
                MaxSpeed = 1;
                Hp = 1;
                RoatateValue = 4.5f;
                break;
            case "ArmoredCar":
                MaxSpeed = 0.8f;
                RoatateValue = 6f;
                Trailing = GameManage.Instance.OnPoolObj("Effect3", Vector3.zero, Quaternion.Euler(180, 0, 0), transform);
                break;
        }
        Speed = MaxSpeed;
    }
    void OnEnable()
    {
        //添加事件
        GameManage.Instance.AgainGame += AgainGames;
        GameManage.Instance.TraceAudio += AudioScoures;
    }

    void OnDisable()
    {
        //移除事件
        GameManage.Instance.AgainGame -= AgainGames;
        GameManage.Instance.TraceAudio -= AudioScoures;
    }
    // Update is called once per frame
    void Update()
    {
        if (GameManage.Instance.Player != null && GameManage.Instance.GameStatus == Game_Status.Underway)
        {
            Vector3 aim = GameManage.Instance.Player.transform.position - transform.position;
            // Turn rate grows with |aim.x + aim.z|; e.g. aim (10, 0, 20) with RoatateValue 8
            // allows 240 degrees per second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(aim), Mathf.Abs(aim.x + aim.z) * RoatateValue * Time.deltaTime);
            transform.Translate(Vector3.forward * Speed);
        }

        if (DamageInterval > 0)
        {
            DamageInterval -= Time.deltaTime;
            if(DamageInterval <= 0)
            {
                // When the window closes, Speed tweens back to MaxSpeed over two seconds, e.g.
                // from 0.56 back to 0.8.
                DOTween.To(() => Speed, (x) => Speed = x, MaxSpeed, 2f);
            }
        }


        // Inside 70 units the icon is reported every frame. Outside, or with no player, it is
        // reported once until the pursuer comes back in range.
        if (GameManage.Instance.Player != null && Vector3.Distance(GameManage.Instance.Player.transform.position, transform.position) < 70f)
        {
            GameManage.Instance.Event_IconPosition(gameObject, transform.position, true, true);
            isOn = false;
        }
        else if (!isOn)
        {
            isOn = true;
            GameManage.Instance.Event_IconPosition(gameObject, transform.position, false, true);
        }
        if (isOnAudio)
        {
            // isOnAudio limits the pause to the first frame the game is won or lost.
            if (GameManage.Instance.GameStatus == Game_Status.Lose | GameManage.Instance.GameStatus == Game_Status.Win)
            {
                isOnAudio = false;
                if (audioSource)
                {
                    transform.GetComponent<AudioSource>().Pause();
                }
            }
        }
        if (isAudio && audioSource)
        {
            // A linear fade: going from volume 1 to 0 would take Times seconds.
            audioSource.volume -= Time.deltaTime / Times;
            if (audioSource.volume <= Max)
            {
                isAudio = false;
            }
        }
    }

    /// <summary>
    /// true starts a fade toward max over times seconds; false stops any fade and sets the volume
    /// straight to max.
    /// </summary>
    public void AudioScoures(float max, float times, bool isOn)
    {
        if (isOn)
        {
            Max = max;
            Times = times;
            isAudio = isOn;
        }
        else if (!isOn)
        {
            isAudio = isOn;
            audioSource.volume = max;
        }


    }

    private void OnCollisionEnter(Collision collision)
    {
        DamagePenalty(collision.transform, collision.gameObject.name.Contains("Boom"));
    }

    private void OnCollisionStay(Collision collision)
    {
        DamagePenalty(collision.transform, collision.gameObject.name.Contains("Boom"));
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Finish" || other.gameObject.tag == "Player")
        {
            DamagePenalty(other.transform);
        }

        if (other.gameObject.name.Contains("Boom"))
        {
            DamagePenalty(other.transform, true);
        }
    }

    void DamagePenalty(Transform collision,bool isOn = false)
    {
        // Contact with an invincible player counts as a forced hit, just as a Boom hit does.
        if (collision.GetComponent<PlayerControl>() && collision.GetComponent<PlayerControl>().isOnInvincible)
        {
            isOn = true;
        }
        // A forced hit ignores the window and destroys at once, still taking Hp first.
        if (DamageInterval <= 0 || isOn)
        {
            Hp--;
            if (Hp <= 0 || isOn)
            {
                // Missiles explode 2 units above their position.
                GameObject Obj = Instantiate(Resources.Load("Prefab/Effect/baozha"), transform.name == "Missile" ? new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z) : transform.position, Quaternion.identity) as GameObject;
                Obj.transform.localRotation = Quaternion.Euler(-90f, 0, 0);
                AgainGames();
            }
            else
            {
                GameObject.Instantiate(Resources.Load("Prefab/Effect/pengzhuang"), (collision.position + transform.position) / 2, Quaternion.identity, transform);
                // The old trail goes back to the pool unless its parent's name contains "Player".
                // The new effect is picked by remaining Hp, e.g. Effect2 after a 3-Hp car's first
                // hit.
                if (Trailing&&!Trailing.transform.parent.name.Contains("Player"))
                {
                    GameManage.Instance.RecycleObj(Trailing);
                }
                Trailing = GameManage.Instance.OnPoolObj("Effect" + Hp.ToString(), Vector3.zero, Quaternion.Euler(180, 0, 0), transform);
                // Each hit keeps 70% of the current speed, e.g. 0.8 becomes 0.56, and stops any
                // physics drift.
                Speed = Speed * 0.7f;
                DamageInterval = 2f;
                rigidbodys.velocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Resets speed, Hp, the hit window and the trail before recycling, so a reused object starts
    /// fresh. It also credits the matching kill task and clears its icons.
    /// </summary>
    void AgainGames()
    {
        DamageInterval = 0f;
        Speed = MaxSpeed;
        // Matches the Hp presets from Start: 1 for Missile, 3 for every other name.
        Hp = transform.name == "Missile" ? 1 : 3;

        if (transform.name == "Missile")
            GameManage.Instance.Task_killintercept();
        if (transform.name != "Missile")
            GameManage.Instance.Task_DestroyTheCar();
        GameManage.Instance.Event_IconPosition(gameObject, transform.position, false, true);
        // Uses GameManage.Instance.Player without a null check, so a player must exist when this
        // runs.
        GameManage.Instance.Player.closeTo.RemoveRectObj(gameObject);

        if (Trailing && !Trailing.transform.parent.name.Contains("Player"))
        {
            GameManage.Instance.RecycleObj(Trailing);
        }
        // The returned effect may go to another object; a reused one gets the trail Start gave it.
        Trailing = transform.name == "xinjingche" || transform.name == "ArmoredCar" ? GameManage.Instance.OnPoolObj("Effect3", Vector3.zero, Quaternion.Euler(180, 0, 0), transform) : null;

        GameManage.Instance.RecycleObj(gameObject);

    }
}
