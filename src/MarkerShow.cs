using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lock marker; the statics hold the single current target and the one marker object, so only one
/// lock exists at a time.
/// </summary>
public class MarkerShow : MonoBehaviour
{
    public static GameObject markerActor;  //正在被瞄准的怪物对象
    public static GameObject markerSelf;  //自身生成的对象
    public Image showMarker;  //显示的图片

    /// <summary>
    /// Reads markerActor every frame, so a target must be cleared together with destroying the
    /// marker when it dies; a target removed without dying, such as a rock cleared with the old
    /// map, takes the marker with it.
    /// </summary>
    private void Update()
    {
        if (markerActor == null)
        {
            Destroy(this.gameObject);
            return;
        }
        float _tempY = markerActor.GetComponent<Renderer>().bounds.size.y / -2f
            + markerActor.transform.position.y;
        Vector3 _markerActorPos = markerActor.transform.position;
        this.transform.position = new Vector3(_markerActorPos.x, _tempY - 0.1f, _markerActorPos.z);  //标志实时显示在被瞄准的怪物脚底下
    }

    //通过参数生成标志与实行瞄准的计划
    public void ShowMarker(GameObject _showactor)
    {
        markerActor = _showactor;  //实现计划1
        markerSelf = this.gameObject;  //实现计划2

        float _tempY = markerActor.GetComponent<Renderer>().bounds.size.y / -2f
            + markerActor.transform.position.y;
        Vector3 _markerActorPos = markerActor.transform.position;
        this.transform.position = new Vector3(_markerActorPos.x, _tempY - 0.1f, _markerActorPos.z);  //实施计划3
    }
}
