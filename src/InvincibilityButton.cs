using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// Toggles PlayerStatus.instance.cheat on each call, flipping it between true and false.
/// </summary>
public class InvincibilityButton : MonoBehaviour
{
    public void Invincibility()
    {
        bool tempCheat = PlayerStatus.instance.cheat;
        PlayerStatus.instance.cheat = !tempCheat;
    }

}
