/*
 * Shows only the control scheme chosen in the options, joystick or touch. Each ControllerActive
 * registers its object in SelectControll's list in Start, after every Awake has set the instance,
 * and then hides itself if its type is not the saved one. Because registration comes first, hidden
 * objects can still be switched on later. The two Set methods flip both lists, open the matching
 * help panel and change OptionData in memory only, until OptionData.Save runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerActive : MonoBehaviour {

    public ShootType shootType;     // 조이스틱인지 터치패드인지

    private void Awake() {

    }

    private void Start() {
        if(shootType == ShootType.joystick) {   // joystick 타입인 수도
            SelectControll.instance.joystiController.Add(gameObject);
        }
        if(shootType == ShootType.touch) {   // touch pad타입인 경우
            SelectControll.instance.touchController.Add(gameObject);
        }

        if(OptionData.data.shootType == shootType) {
            return;
        }
        gameObject.SetActive(false);
    }
}

public class SelectControll : MonoBehaviour {
    public static SelectControll instance;

    public GameObject joystickHelp;     // 조이스틱 조작법 설명
    public GameObject touchHelp;        // 터치패드 조작법 설명

    // 터치패드나 조이스틱 둘 중 하나를 사용하면 되므로, 자동으로 정해진 조이스틱나 터치패드만 활성화 시키기 위한 리스트
    // 사용하면 도움말도 활성화 시킴
    public List<GameObject> joystiController;    
    public List<GameObject> touchController;

    private void Awake() {
        instance = this;        
    }

    // 조이스틱 클릭
    public void SetControllJoystic() {
        if (ShootAngle.instance != null) {
            ShootAngle.instance.shootType = ShootType.joystick;
        }
        // Stored in memory only; it reaches disk when OptionData.Save runs.
        OptionData.data.shootType = ShootType.joystick;

        foreach(var obj in joystiController) {
            obj.SetActive(true);
        }
        foreach(var obj in touchController) {
            obj.SetActive(false);
        }
        joystickHelp.SetActive(true);
    }

    // 터치patd 클릭
    public void SetControllTouch() {
        if (ShootAngle.instance != null) {
            ShootAngle.instance.shootType = ShootType.touch;
        }
        OptionData.data.shootType = ShootType.touch;

        foreach (var obj in joystiController) {
            obj.SetActive(false);
        }
        foreach (var obj in touchController) {
            obj.SetActive(true);
        }
        touchHelp.SetActive(true);
    }

    /// <summary>
    /// Closes whichever help panel is showing.
    /// </summary>
    public void HelpClick() {
        joystickHelp.SetActive(false);
        touchHelp.SetActive(false);
    }

    /// <summary>
    /// Empties the lists so they do not keep objects from the scene being destroyed.
    /// </summary>
    private void OnDestroy() {
        joystiController.Clear();
        touchController.Clear();
    }
}
