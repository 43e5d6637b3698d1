/*
 * Animates a wobbling bubble by squashing and stretching its local scale, and can play a cheer
 * sound after a delay. The cycle state is a phase and a call counter, and Start sets them to the
 * right phase and zero. Each animateBubble call applies one 0.5% scale step, and after 20 calls
 * the phase moves on: right, top, bottom, left, then right again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBScript : MonoBehaviour
{
    private enum enumDirection
    {
        top, bottom, left, right
    }
    private int countDirection = 0;
    public GameObject ground;
    public bool displayLog;
    // Use this for initialization
    void Start()
    {
        direction = enumDirection.right;
        countDirection = 0;
    }
    private void Selfright()
    {

    }

    private enumDirection direction;
    public void animateBubble()
    {
        // While the component is disabled the wobble pauses, and scale, phase and counter stay as
        // they are.
        if (!enabled) return;
        countDirection++;
        // Over one phase each factor compounds to 1.005^20 ≈ 1.105, and every axis is multiplied
        // and divided equally across the four phases (x: ÷, ÷, ×, × for right, top, bottom, left).
        // So after 80 calls the scale returns to its start, up to float rounding.
        switch (direction)
        {
            case enumDirection.left:
                transform.localScale = new Vector3(transform.localScale.x * 1.005f, transform.localScale.y, transform.localScale.z * 1.005f);
                break;
            case enumDirection.right:
                transform.localScale = new Vector3(transform.localScale.x / 1.005f, transform.localScale.y, transform.localScale.z / 1.005f);
                break;
            case enumDirection.top:
                transform.localScale = new Vector3(transform.localScale.x / 1.005f, transform.localScale.y * 1.005f, transform.localScale.z * 1.005f);
                break;
            case enumDirection.bottom:
                transform.localScale = new Vector3(transform.localScale.x * 1.005f, transform.localScale.y / 1.005f, transform.localScale.z / 1.005f);
                break;
        }
        if (countDirection >= 20)
        {
            switch (direction)
            {
                case enumDirection.left:
                    direction = enumDirection.right;
                    break;
                case enumDirection.right:
                    direction = enumDirection.top;
                    break;
                case enumDirection.top:
                    direction = enumDirection.bottom;
                    break;
                case enumDirection.bottom:
                    direction = enumDirection.left;
                    break;
            }
            // The counter is reset only here, so each phase lasts exactly 20 calls.
            countDirection = 0;
        }
    }

    public void Youpi()
    {
        StartCoroutine(PlayYoupi());
    }

    IEnumerator PlayYoupi()
    {
        // A random 0–2 s delay staggers bubbles that are asked to cheer at the same moment.
        yield return new WaitForSeconds(Random.Range(0f, 2f));
        GlobalVariable.playSound(GlobalVariable.enumSounds.youpiSound);
    }

    public void CollideMeImFamous()
    {
    }

    public void SplashMeImFamous()
    {
    }
}
