/*
 * Makes every material in mats drift toward a random bend target every period seconds (10).
 * _QOffset and _Dist are interpolated from the previous target to the new one, and the materials
 * are updated at most once every 0.05 seconds. Because timeToChangeBend starts at -10, the first
 * Update picks a target at once. At that point oldDistance is still 0, so the first blend starts
 * from a distance of 0. The integer Random.Range calls give an x offset of -20 to 19, a y offset
 * of -12 to 11 and a distance of 100 to 114. While SwitchUpdate has turned updating off, the
 * materials keep their last values.
 */
using UnityEngine;

public class ShaderManager : MonoBehaviour
{
    public Material[] mats;
    [SerializeField]
    private bool update = true;
    private float distance = 100;
    private float oldDistance;
    private Vector2 offset;
    private Vector2 oldOffset;
    private float begTime;
    private float timeBend;
    private float period = 10f;
    private float timeToChangeBend = -10;
    void Update()
    {
        if (update)
        {
            if (Time.time - timeToChangeBend > period)
            {
                oldOffset = offset;
                oldDistance = distance;
                offset.x = Random.Range(-20, 20);
                offset.y = Random.Range(-12, 12);
                distance = Random.Range(100, 115);
                begTime = Time.time;
                timeToChangeBend = Time.time;
            }
            if (Time.time - timeBend > 0.05f)
            {
                float progress = (Time.time - begTime) / period;
                Vector4 newOffset = new Vector4(Mathf.Lerp(oldOffset.x, offset.x, progress), Mathf.Lerp(oldOffset.y, offset.y, progress), 0, 0);
                float newDistance = Mathf.Lerp(oldDistance, distance, progress);
                foreach (Material mat in mats)
                {
                    mat.SetVector("_QOffset", newOffset);
                    mat.SetFloat("_Dist", newDistance);
                }
                timeBend = Time.time;
            }
        }
    }
    public void SwitchUpdate()
    {
        update = !update;
    }
}
