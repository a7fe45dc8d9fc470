/*
 * After WaitTime, moves the object from its start to PosTo over about 0.92 s, either on a
 * ballistic arc or on a straight line with a circling wobble. Along the way it scales toward
 * ScaleTo and turns to face its travel, then destroys itself 0.35 s after arrival. Start
 * precomputes the path, and Fly samples it every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Raketa_Controller : MonoBehaviour
{
    public float WaitTime;
    public Vector3 PosTo;
    public Vector3 ScaleTo;
    public bool parabola;
    public float radius;

    private Vector3 pos;
    private Vector3 scale;
    private Vector3 deltaPos;

    private float x1;
    private float x2;
    private float y1;
    private float y2;
    private float ym;
    private float h;
    private float dh;
    private float vx;
    private float vy1;
    private float vy2;
    private float t;
    private float t1;
    private float t2;
    private float g;
    private float z;
    private float multkoef;
    private float angle;

    public int numOfHalfs;

    private Vector2 direct;

    void Start()
    {
        pos = transform.position;
        scale = transform.localScale;

        Vector3 P0 = pos;
        Vector3 P1 = PosTo;

        if (parabola)
        {
            x1 = P0.x;
            x2 = P1.x;
            y1 = P0.y;
            y2 = P1.y;
            z = P0.z;

            float topOfScreen = Camera.main.orthographicSize + Camera.main.transform.position.y;
            // The apex lies halfway between the target height and the top of the view. With g at
            // 17000, an h of 1700 gives vy1 of about 7603 and t1 of about 0.447 s.
            ym = (y2 + topOfScreen) / 2;    // going to place midde of top screen and target

            h = ym - y1;
            dh = ym - y2;

            g = 17000;
            vy1 = Mathf.Sqrt(Mathf.Abs(h) * 2 * g);
            vy2 = Mathf.Sqrt(Mathf.Abs(dh) * 2 * g);

            t1 = vy1 / g;
            t2 = vy2 / g;

            t = t1 + t2;
            // vx covers the horizontal distance in the combined rise and fall time. multkoef keeps
            // that physical duration so Fly can map its own flight time onto it.
            vx = (x2 - x1) / t;

            multkoef = t;
        }
        else
        {
            deltaPos = P1 - P0;
            direct = deltaPos.normalized;

            // The circle's centre runs from the shifted P0 to the shifted P1 while the angle
            // advances by numOfHalfs half turns. Odd counts end on the far side of the circle, so
            // P1 is pushed out by radius. Even counts end on the same side they started, so both
            // ends shift the same way and deltaPos stays unchanged.
            if (numOfHalfs % 2 == 1)
            {
                P0 += (Vector3)(-direct * radius);
                P1 -= (Vector3)(-direct * radius);
                deltaPos = P1 - P0;
            }
            else
            {
                P0 += (Vector3)(-direct * radius);
                P1 += (Vector3)(-direct * radius);
            }
            // The circle's centre starts at P0, so the rocket itself starts at its position.
            pos = P0;

            // Starting the angle at direct's own angle places the rocket at the centre plus radius
            // times direct, which is the original start point.
            angle = AngleOf(direct);
        }

        StartCoroutine(Fly());
    }

    private IEnumerator Fly()
    {
        // 1.1 * 50 / 60 gives about 0.917 s.
        float flightTime = 1.1f * 50 / 60;
        float t = 0;
        yield return new WaitForSeconds(WaitTime);

        t = 0;
        // Needs an AudioSource and an Animator on this object; both are switched on only when the
        // flight begins.
        GetComponent<AudioSource>().enabled = true;
        GetComponent<Animator>().enabled = true;
        //для полета по параболе
        while (t < flightTime)
        {
            if (parabola) SetPos_Scale(t * multkoef / flightTime);
            else SetPos_Scale_Round(t, flightTime);

            // After the first quarter of the flight, z is pinned to 1000 past the camera on every
            // frame.
            if (t > flightTime / 4) ZPos();
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The loop stops short of flightTime, so the final pose is set once more here.
        if (parabola) SetPos_Scale(multkoef);
        else SetPos_Scale_Round(flightTime, flightTime);
        ZPos();

        yield return new WaitForSeconds(0.35f);
        Destroy(gameObject);
    }

    private void ZPos()
    {
        Vector3 P = transform.position;
        P.z = Camera.main.transform.position.z + 1000;
        transform.position = P;
    }

    private void SetPos_Scale(float time)
    {
        float x = x1 + vx * time;
        float y = y1 + vy1 * time - g * time * time / 2;
        // The vector from the new point back to the old one is turned by 180 degrees below, so the
        // object faces its direction of travel.
        Vector3 dir = transform.position - new Vector3(x, y, z);

        transform.position = new Vector3(x, y, z);
        transform.rotation = new Quaternion();
        transform.Rotate(Vector3.back * (anglePoint(dir) + 180));

        transform.localScale = Vector3.Lerp(scale, ScaleTo, time / multkoef);
    }

    private void SetPos_Scale_Round(float t, float time)
    {
        Vector3 P = pos + deltaPos * t / time;
        // Each frame adds its share of numOfHalfs * π, so the whole flight turns about numOfHalfs
        // half circles.
        angle += Time.deltaTime / time * numOfHalfs * Mathf.PI;
        P += new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0);
        Vector3 dir = P - transform.position;

        transform.position = P;
        transform.rotation = new Quaternion();
        transform.Rotate(Vector3.back * anglePoint(dir));

        transform.localScale = Vector3.Lerp(scale, ScaleTo, t / time);
    }

    /// <summary>
    /// Clockwise angle from up in degrees, 0 to 360. For example, (1, 0) gives 90 and (-1, 0) gives
    /// 270.
    /// </summary>
    static float anglePoint(Vector2 p)
    {
        float angle = Vector2.Angle(p, Vector2.up);
        if (p.x < 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }

    /// <summary>
    /// Angle of a unit vector in radians, 0 to 2π. acos gives 0 to π and a negative y mirrors it,
    /// so (0, -1) gives 3π/2.
    /// </summary>
    public float AngleOf(Vector2 dir)
    {
        float angle = Mathf.Acos(dir.x);
        if (dir.y < 0) angle = 2 * Mathf.PI - angle;
        return angle;
    }
}
