using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run's weapons. The object is kept across scene loads, so the weapons won go on with the run;
/// a scene that brings its own copy keeps the first one.
/// </summary>
public class ChangeWeapon : MonoBehaviour
{
    public static ChangeWeapon Instance;

    public List<GameObject> weapons;        // 가진 무기 (0번은 기본무기)
    public List<GameObject> allWeapons;     // 아직 얻지 못한 무기
    public GameObject specialWeapon;
    public int current;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public Weapon CurrentWeapon
    {
        get { return weapons[current].GetComponent<Weapon>(); }
    }

    // 무기 변경 버튼
    public void Change()
    {
        weapons[current].SetActive(false);
        current = (current + 1) % weapons.Count;
        weapons[current].SetActive(true);
    }
}
