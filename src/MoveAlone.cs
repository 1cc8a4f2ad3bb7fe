/*
 * Two self-contained movers. MoveAloneEllipseSida steps an angle each frame and translates the
 * object along the tangent of an ellipse with semi-axes a and b. MoveAloneParabola moves its local
 * position along an arc of y over z and tilts the object to the path. It then runs a callback and
 * removes only itself. EndPos must be set before updates begin, because it captures the start
 * position and the curve.
 */
using UnityEngine;

/// <summary>
/// 椭圆孤立运动
/// </summary>
class MoveAloneEllipseSida : MonoBehaviour
{
    float sida;                    //θ
    float a = 100;
    float b = 100;

	void Update () 
    {
        float speed = Time.deltaTime * 1;
        sida += speed;
        speed *= ACpluseBS(sida);

        transform.Translate(new Vector3(-speed * a * Mathf.Sin(sida), speed * b * Mathf.Cos(sida)));
	}

    float ACpluseBS(float sida)
    {
        if (a == b)
            return 1;

        // Speed correction that applies when a differs from b; with a 200 and b 100 at angle 0 it
        // gives 200/100 = 2.
        return Mathf.Sqrt(Mathf.Pow(a * Mathf.Cos(sida), 2) + Mathf.Pow(b * Mathf.Sin(sida), 2)) / Mathf.Sqrt(Mathf.Pow(a * Mathf.Sin(sida), 2) + Mathf.Pow(b * Mathf.Cos(sida), 2));
    }
}

/// <summary>
/// 抛物线孤立运动
/// </summary>
class MoveAloneParabola : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;

    private System.Action endAction;

    private float k;
    private float a;
    private float totalTime = 1;
    private float orientation = 1;

    private Vector3 lastRotate;
    private Vector3 curRotate;
    
    public float TotalTime
    {
        set
        {
            totalTime = value;
        }
    }

    public Vector3 EndPos
    {
        set
        {
            if (value.z < 0)
                orientation = -1;

            startPos = transform.localPosition;
            endPos = value;
            k = Calculate_K();
            // The vertex sits at the midpoint of the z travel, and k places it endPos.y above the
            // start, so the arc ends back at the start height. For example, endPos (0, 2, 10)
            // gives k -0.08 and a starting slope of 0.8.
            a = startPos.z + endPos.z / 2;

            Debug.LogError("Start = " + startPos);
            Debug.LogError("End = " + endPos);
        }
    }

    public System.Action EndAction
    {
        set
        {
            endAction = value;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        float tz = endPos.z / totalTime * Time.deltaTime;    //计算z轴需要移动的距离，同时速度均匀
        float ty = 2 * k * (transform.localPosition.z - a) * tz;         //y'=2kx  

        transform.localPosition += new Vector3(0, ty, tz);

        if (tz != 0)
            curRotate.x = Mathf.Atan(ty / tz) * 57.3f;
        transform.Rotate(curRotate.x - lastRotate.x, 0, 0);

        if (((transform.localPosition.z-(startPos.z+endPos.z)) * orientation) > 0)
        {
            if(endAction != null)
            {
                endAction();
            }
            Destroy(this);
        }

        lastRotate.x = curRotate.x;
    }

    float Calculate_K()
    {
        return -endPos.y * 4 /Mathf.Pow(endPos.z,2);
    }
}
