/*
 * Keeps the weapon on the player each frame. While a target is marked, it turns the weapon along
 * the line between them and flips its y scale by the sign of that line's x component.
 */
using UnityEngine;

public class WeaponControl: MonoBehaviour
{
    private GameObject ply;

    private void Start()
    {
        ply = GameObject.Find("Greenhead");  //获取玩家对象
    }

    private void Update()
    {
        this.transform.position = ply.transform.position;  //确保武器的位置和玩家一模一样
        if (MarkerShow.markerActor != null)  //如果有正在锁定的敌人，那么武器便会自动面向着被锁定的敌人
        {
            // This vector runs from the target to the weapon; its x sign chooses the flip below.
            Vector2 _aimDrct = this.transform.position - MarkerShow.markerActor.transform.position;
            _aimDrct = _aimDrct.normalized;
            this.transform.right = _aimDrct;

            //根据指向判断是否翻转武器的图片（使武器的指向更好看）
            if (_aimDrct.x > 0)
            {
                this.transform.localScale = new Vector3(1, 1, 0);
            }
            else
            {
                this.transform.localScale = new Vector3(1, -1, 0);
            }
        }
        else  //反之则正常朝右
        {
            this.transform.localScale = new Vector3(1, 1, 0);
            this.transform.right = Vector2.zero;
        }

    }
}
