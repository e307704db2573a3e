/*
 * Holds an enemy's attack value, which its shooting components read in Start.
 */
using UnityEngine;

public class EnemyAttackPublic : MonoBehaviour
{
    public float attackNum;
}
