using UnityEngine;

/// <summary>
/// The player's car (prefab root, tag "Player"): steered by the HUD joystick, always driving
/// forward at its Car table Speed per frame, hit by pursuers, picking up props.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    public bool isOnInvincible;
    //预警圈 (子物体)
    public CloseToThe closeTo;

    Vector2 axis;
    float speed;
    float invincibleTime;

    void Start()
    {
        speed = float.Parse(CarLinks(name).Speed);
    }

    /// <summary>
    /// Listens to the HUD's stick.
    /// </summary>
    public void Joystick(ETCJoystick joystick)
    {
        joystick.onMove.AddListener(OnMove);
        joystick.onMoveEnd.AddListener(OnMoveEnd);
    }

    void OnMove(Vector2 vector2)
    {
        axis = vector2;
    }

    void OnMoveEnd()
    {
        axis = Vector2.zero;
    }

    void Update()
    {
        if (GameManage.Instance.GameStatus == Game_Status.Underway)
        {
            // Turns toward the stick's direction in the world (stick up = +z), 360 degrees a second.
            if (axis != Vector2.zero)
            {
                Quaternion aim = Quaternion.LookRotation(new Vector3(axis.x, 0, axis.y));
                transform.rotation = Quaternion.RotateTowards(transform.rotation, aim, 360 * Time.deltaTime);
            }
            // Speed units per frame, as Trace moves.
            transform.Translate(Vector3.forward * speed);
        }

        if (invincibleTime > 0)
        {
            invincibleTime -= Time.deltaTime;
            isOnInvincible = invincibleTime > 0;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // A pursuer costs one point, shield first.
        if (collision.gameObject.tag == "Trace" && !isOnInvincible && GameManage.Instance.GameStatus == Game_Status.Underway)
        {
            GameManage.Instance.Event_Hp(0, 1);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Finish")
        {
            GameManage.Instance.Task_AvoidBuilding();
        }
        else if (other.tag == "Prop")
        {
            // Taken: hidden here, its tile recycles it.
            other.gameObject.SetActive(false);
            GameManage.Instance.Task_GrabPowerUp(other.name);
            switch (other.name)
            {
                case "Chip":
                    GameManage.Instance.Chip++;
                    break;
                case "Steel":
                    GameManage.Instance.Steel++;
                    break;
                case "Rubber":
                    GameManage.Instance.Rubber++;
                    break;
                case "Energy":
                    GameManage.Instance.Event_Energy();
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the car's Skill and returns its number: 1/2 heal 1/2, 3/4 shield 1/2,
    /// 5/6 invincible 3/6 s, 7 is shown by the HUD (the Boom child).
    /// </summary>
    public int Skills(string carName)
    {
        string skill = CarLinks(carName).Skill;
        switch (skill)
        {
            case "1":
                GameManage.Instance.Event_Hp(-1, 0);
                break;
            case "2":
                GameManage.Instance.Event_Hp(-2, 0);
                break;
            case "3":
                GameManage.Instance.Event_Hp(0, -1);
                break;
            case "4":
                GameManage.Instance.Event_Hp(0, -2);
                break;
            case "5":
                Invincible(3);
                break;
            case "6":
                Invincible(6);
                break;
        }
        return int.Parse(skill);
    }

    /// <summary>
    /// After a revive: invincible for 3 s.
    /// </summary>
    public void Resurgence()
    {
        Invincible(3);
    }

    void Invincible(float time)
    {
        invincibleTime = time;
        isOnInvincible = true;
    }

    CarLinksItem CarLinks(string carName)
    {
        return DataRead.Instance.carRoot.Links.Find(c => c.CarResources == carName);
    }
}
