using UnityEngine;

/// <summary>
///     효과를 적용해주는 아이템 입니다.
///     아이템을 먹으면 버프를 적용할 수 있습니다.
/// </summary>
public class BuffItem : Item {

    Condition buff;

    public float time;
    public float parameter;

    private void Awake() {
        buff = GetComponent<Condition>();
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Player") {   // Player인 경우 아이템 사용
            // The effect is added by the type of the Condition on this object, so the item needs
            // one Condition component with time and parameter set here.
            Buffer.Buff(other.gameObject, buff.GetType(), time, parameter);
            // The item is disabled rather than destroyed so that Revive can turn it back on from
            // resItem.
            other.GetComponent<PlayerStatus>().resItem.Add(gameObject);     // 죽었을 때 리젠되는 아이템
            gameObject.SetActive(false);
        }
    }
}
