/*
 * Bobs the held gun in a sine path while any of W, A, S or D is down, at twice the frequency and
 * four times the amplitude while Left Shift is held, and eases it back to its starting local
 * position otherwise. Releasing Left Shift starts a coroutine that pulls the gun back to that
 * position and pauses bobbing until it arrives.
 */
using UnityEngine;
using System.Collections;

public class GunShake : MonoBehaviour
{
    Vector3 initPos;
    /// <summary>
    /// True while PosToInit runs; ShakeGun then only eases back and does not bob.
    /// </summary>
    bool isToInit;

    float amp_x = 0.1f, amp_y = 0.1f;
    float amp_x_speed = 5f, amp_y_speed = 10f;
    // Use this for initialization
    void Start()
    {
        initPos = gameObject.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        ShakeGun();
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            StartCoroutine(PosToInit());
        }
    }

    void ShakeGun()
    {
        if ((Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)) && isToInit == false)
        {
            if (Input.GetKey(KeyCode.LeftShift))
            {
                // Sprint bob: horizontal at 10 rad/s, vertical at 20 rad/s, each step four times
                // larger.
                transform.Translate(Vector3.right * Time.deltaTime * amp_x * 4 * Mathf.Sin(Time.time * amp_x_speed * 2));
                transform.Translate(Vector3.up * Time.deltaTime * amp_y * 4 * (Mathf.Cos(Time.time * amp_y_speed * 2) / 2));
            }
            else
            {
                transform.Translate(Vector3.right * Time.deltaTime * amp_x * Mathf.Sin(Time.time * amp_x_speed));
                transform.Translate(Vector3.up * Time.deltaTime * amp_y * (Mathf.Cos(Time.time * amp_y_speed) / 2));
            }
        }
        else
        {
            // Each frame covers deltaTime*5 of the remaining distance, about 8% at 60 fps, so the
            // return slows as it nears.
            gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, initPos, Time.deltaTime * 5);
        }
    }

    IEnumerator PosToInit()
    {
        isToInit = true;
        Vector3 tempPos = gameObject.transform.localPosition;
        float i = 0;

        // t grows by 0.1 per step; once it reaches 1, Lerp clamps and lands exactly on initPos,
        // ending the loop after about a dozen steps.
        while (gameObject.transform.localPosition != initPos)
        {
            gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, initPos, i);

            i += 0.1f;
            yield return new WaitForSeconds(0.01f);
        }
        isToInit = false;
    }
}
