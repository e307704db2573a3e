/*
 * A speed pickup that expires after 15 seconds. When the player touches it, it raises the shared
 * move speed by 5–10% unless that would pass 4.8, in which case it grants saved experience
 * instead; either way it spawns a floating label.
 */
using UnityEngine;

public class SpeedUp : MonoBehaviour
{
    private float addSpd;
    private GameObject plyGO;
    private HPControl plyHPCtrl;
    public GameObject numTextCanva;

    private void Start()
    {
        Destroy(gameObject, 15);
        plyGO = GameObject.Find("Greenhead");
        plyHPCtrl = plyGO.GetComponent<HPControl>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Destroy takes effect at the end of the frame, so the reward code below still runs.
            Destroy(gameObject);
            // The integer Range excludes 11, giving 5 to 10, which maps to 0.05–0.10.
            addSpd = Random.Range(5, 11) / 100.0f;
            float testSpd = MoveControl.moveSpeed * (addSpd + 1.0f);
            // Cap check: speed 4.5 with an 8% bonus gives 4.86, so the experience branch is taken
            // instead.
            if (testSpd <= 4.8f)
            {
                MoveControl.moveSpeed = testSpd;
                NumTextShow oneNumShow = Instantiate(numTextCanva, other.transform.position, Quaternion.identity).GetComponent<NumTextShow>();
                oneNumShow.ShowUINumText("移动速度+" + (addSpd * 100.0f).ToString() + "%", "00ff00");
            }
            else
            {
                // Grants 12 to 24 exp, since the upper bound is excluded.
                int addExp = Random.Range(12, 25);
                int localExp = PlayerPrefs.GetInt("plyExp");
                PlayerPrefs.SetInt("plyExp", localExp + addExp);
                NumTextShow oneNumShow = Instantiate(numTextCanva, other.transform.position, Quaternion.identity).GetComponent<NumTextShow>();
                oneNumShow.ShowUINumText("EXP+" + addExp.ToString(), "ffcc00");
            }
        }
    }
}
