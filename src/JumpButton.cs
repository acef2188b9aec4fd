/*
 * Touch jump control: pressing starts PlayerMove's jump, and releasing cuts the jump short the
 * same way as the keyboard.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JumpButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public PlayerMove player;

    public void OnPointerDown(PointerEventData eventData) {
        player.JumpButtonDown();
    }

    public void OnPointerUp(PointerEventData eventData) {
        player.JumpButtonUp();
    }
}
