/*
 * Keeps the object centred among surfaces on layer 11 and can also slide it along world z. Each
 * frame it casts four 50-unit rays along its local up, down, right and left and keeps the last hit
 * point of each. It then moves to the per-axis average of those four points. A ray that misses
 * leaves its old point, which starts at the origin.
 */
using UnityEngine;
[System.SerializableAttribute]
public class RotPoint : MonoBehaviour
{
    public float speed;
    public bool moveOn;
    private Ray ray;
    private RaycastHit hit;
    private Vector3 pointUpr;
    private Vector3 pointLwr;
    private Vector3 pointR;
    private Vector3 pointL;
    private int layerMask;
    private Transform thisTrs;
    public RotPoint()
    {
        speed = 1;
        // 2048 is 1 << 11, so only colliders on layer 11 are hit.
        layerMask = 2048;
    }
    public virtual void Start()
    {
        thisTrs = transform;
    }
    public virtual void Update()
    {
        if (Physics.Raycast(thisTrs.position, thisTrs.up, out hit, 50, layerMask))
        {
            pointUpr = hit.point;
        }
        if (Physics.Raycast(thisTrs.position, -thisTrs.up, out hit, 50, layerMask))
        {
            pointLwr = hit.point;
        }
        if (Physics.Raycast(thisTrs.position, thisTrs.right, out hit, 50, layerMask))
        {
            pointR = hit.point;
        }
        if (Physics.Raycast(thisTrs.position, -thisTrs.right, out hit, 50, layerMask))
        {
            pointL = hit.point;
        }
        float avarageX = (pointUpr.x + pointLwr.x + pointR.x + pointL.x) / 4;
        Vector3 posX = thisTrs.position;
        posX.x = avarageX;
        thisTrs.position = posX;
        // Example: hits at y 4, -2, 0 and 0 give an average y of 0.5.
        float avarageY = (pointUpr.y + pointLwr.y + pointR.y + pointL.y) / 4;
        Vector3 posY = thisTrs.position;
        posY.y = avarageY;
        thisTrs.position = posY;
        float avarageZ = (pointUpr.z + pointLwr.z + pointR.z + pointL.z) / 4;
        Vector3 posZ = thisTrs.position;
        posZ.z = avarageZ;
        thisTrs.position = posZ;
        if (moveOn)
        {
            // speed is in units per second; the default of 1 moves the object one unit along z
            // each second.
            float newZ = transform.position.z + speed * Time.deltaTime;
            Vector3 movePos = transform.position;
            movePos.z = newZ;
            transform.position = movePos;
        }
    }
    public virtual void Main()
    {
    }
}
