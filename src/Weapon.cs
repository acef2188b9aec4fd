using UnityEngine;

/// <summary>
/// One weapon: the bullet it fires, how often, and its ammo. The basic weapon (index 0 in
/// ChangeWeapon.weapons) never runs out.
/// </summary>
public class Weapon : MonoBehaviour
{
    public GameObject bullet;
    public float shootTime = 0.3f;      // 발사 간격(초)
    public int maxBullet = 30;
    public int currentBullet;
    public GameObject bulletItem;       // 총알 아이템 (BulletItemGen이 배치)

    /// <summary>
    /// Fills the ammo: when the weapon is won, and when its bullet item is picked up.
    /// </summary>
    public void Init()
    {
        currentBullet = maxBullet;
    }
}
