using UnityEngine;

/// <summary>
/// Turns the shooting arm toward the aim and fires the current weapon along it. Touch aims where
/// the screen is pressed; joystick aims with the aiming stick. Switched off, it neither aims nor
/// shoots.
/// </summary>
public class ShootAngle : MonoBehaviour
{
    public static ShootAngle instance;

    public ShootType shootType;
    public GameObject arm;
    public GameObject head;
    public GameObject leftArm;
    public GameObject shootingArm;
    public Joystick aimJoystick;

    public float shootSpeed = 1;            // 연사 속도 배율 (AttackSpeed)
    public float damageMagnification = 1;   // 데미지 배율 (Damage)
    public bool infinity;                   // 총알 무한 (InfinityBullet)

    float timer;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        shootType = OptionData.data.shootType;
    }

    void Update()
    {
        timer += Time.deltaTime;

        Vector2 dir;
        if (shootType == ShootType.touch)
        {
            if (!Input.GetMouseButton(0))
            {
                return;
            }
            dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - shootingArm.transform.position;
        }
        else
        {
            dir = new Vector2(aimJoystick.Horizontal, aimJoystick.Vertical);
            if (dir == Vector2.zero)
            {
                return;
            }
        }
        shootingArm.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);

        Weapon weapon = ChangeWeapon.Instance.CurrentWeapon;
        if (timer < weapon.shootTime / shootSpeed)
        {
            return;
        }
        // 기본무기가 아니면 총알을 쓴다
        if (!infinity && ChangeWeapon.Instance.current != 0)
        {
            if (weapon.currentBullet <= 0)
            {
                return;
            }
            weapon.currentBullet--;
        }
        timer = 0;

        GameObject bullet = Instantiate(weapon.bullet, shootingArm.transform.position, shootingArm.transform.rotation);
        Bullet b = bullet.GetComponent<Bullet>();
        b.damage = (int)(b.damage * damageMagnification);
    }

    /// <summary>
    /// A weapon's bullet item gives that weapon its ammo back.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        foreach (GameObject w in ChangeWeapon.Instance.weapons)
        {
            Weapon weapon = w.GetComponent<Weapon>();
            if (weapon.bulletItem != null && other.name == weapon.bulletItem.name + "(Clone)")
            {
                weapon.Init();
            }
        }
    }
}
