/*
 * Calls down a series of lightning strikes, each shaking the camera and pushing nearby listed
 * physics bodies. GreatThunder sizes the series from the monster count, picks targets, pads with
 * strikes at random points around "CubePointer", shuffles them and schedules coroutines 0.3
 * seconds apart. Each coroutine breaks a target's FractureNix if one is present, runs explode at
 * the strike point and takes a bolt from the pool there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class SceneThunderbolt : MonoBehaviour
{
    public GameObject thunderbolt;

    /// <summary>
    /// radius sets both the OverlapSphere search and the force falloff; power is the force for
    /// aimed strikes and is halved for random ones.
    /// </summary>
    public float radius = 2.5f;
    public float power = 7.4f;

    private int nbOfThunder = 10;

    public List<BBMonster> monstersToKill = new List<BBMonster>();

    public void GreatThunder()
    {
        int index = 0;

        monstersToKill.Clear();
        List<BBMonster> tempList = FindObjectsOfType<BBMonster>().ToList();
        // For example, 15 monsters give 10 + 15 / 5 = 13 strikes.
        int nbOfThunder = this.nbOfThunder + tempList.Count / 5;

        index = UnityEngine.Random.Range(0, tempList.Count);
        monstersToKill.Add(tempList[index]);
        tempList.RemoveAt(index);

        for (int i = 0; i < nbOfThunder; i++)
        {
            int r = UnityEngine.Random.Range(0, 5);
            // Values 0 to 2 pass, so each roll adds a target with a chance of 3 in 5.
            if (r <= 2 && tempList.Count > 0)
            {
                index = UnityEngine.Random.Range(0, tempList.Count);
                monstersToKill.Add(tempList[index]);
                tempList.RemoveAt(index);
            }
        }

        var nbOfThunders = nbOfThunder - monstersToKill.Count;
        var thunders = new List<Thunder>();

        for (int i = 0; i < monstersToKill.Count; i++)
        {
            // A target without a "Body" child is dropped and not replaced, so the series can end
            // up shorter than nbOfThunder.
            if (monstersToKill[i].transform.FindChild("Body") != null)
            {
                thunders.Add(new Thunder(monstersToKill[i].transform.FindChild("Body").gameObject));
            }
        }

        for (int i = 0; i < nbOfThunders; i++)
        {
            thunders.Add(new Thunder(null));
        }

        Common.shuffleMe(thunders);

        for (int i = 0; i < thunders.Count; i++)
        {
            // The first strike comes at 1 second and each later one 0.3 seconds after the
            // previous.
            PlayThunder(thunders[i], 1f + i * .3f);
        }
    }


    public void PlayThunder(Thunder thunder, float timeToWait)
    {
        StartCoroutine(PlayThunderNow(thunder, timeToWait));
    }

    IEnumerator PlayThunderNow(Thunder thunder, float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        if (thunder.Monster != null)
        {
            thunder.Monster.transform.parent.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
            if (thunder.Monster.GetComponent<FractureNix>() != null)
            {
                thunder.Monster.GetComponent<FractureNix>().breakMe();
            }

            // The Y of -0.5 keeps this offset nonzero, which explode reads as an aimed strike; the
            // bolt and the blast share the offset point.
            Vector3 modifier = new Vector3(UnityEngine.Random.Range(-0.75f, 0.75f), -0.5f, UnityEngine.Random.Range(-0.75f, 0.75f));
            explode(thunder.Monster.transform.position, modifier);
            FastPoolManager.GetPool(thunderbolt).FastInstantiate(thunder.Monster.transform.position + modifier, thunderbolt.transform.rotation, null);
        }
        else
        {
            // Random strikes sit at the pointer's height, offset on X and Z by whole numbers from
            // -7 to 6, and pass a zero modifier.
            Vector3 Pointer = GameObject.Find("CubePointer").transform.position + new Vector3(UnityEngine.Random.Range(-7, 7), 0f, UnityEngine.Random.Range(-7, 7));
            explode(Pointer, Vector3.zero);
            FastPoolManager.GetPool(thunderbolt).FastInstantiate(Pointer, thunderbolt.transform.rotation, null);
        }
    }

    /// <summary>
    /// Pushes only colliders that have a Rigidbody and whose name or tag is in
    /// BBBombExplosionItemList; the upwards modifier of 3 lifts them as they are pushed.
    /// </summary>
    public void explode(Vector3 vector, Vector3 modifier)
    {
        BBCameraShaker.Instance.Shake(BBCameraShaker.ShakeType.Thunder);
        Vector3 explosionPos = vector + modifier;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit && hit.GetComponent<Rigidbody>() != null)
            {
                if (GlobalVariable.Instance.BBBombExplosionItemList.Contains(hit.name) || GlobalVariable.Instance.BBBombExplosionItemList.Contains(hit.tag))
                {
                    // A zero modifier comes only from random strikes, which push with half power.
                    if (modifier == Vector3.zero)
                    {
                        hit.GetComponent<Rigidbody>().AddExplosionForce(power / 2, explosionPos, radius, 3.0F);
                    }
                    else
                    {
                        hit.GetComponent<Rigidbody>().AddExplosionForce(power, explosionPos, radius, 3.0F);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the "Body" object of a struck monster, or null for a strike at a random point.
    /// </summary>
    public class Thunder
    {
        private GameObject monster;

        public Thunder(GameObject _monster)
        {
            if (null != _monster)
            {
                Monster = _monster;
            }
        }

        public GameObject Monster
        {
            get
            {
                return monster;
            }
            set
            {
                monster = value;
            }
        }
    }
}
