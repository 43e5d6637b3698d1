/*
 * Launches a storm of meteors, some aimed at random monsters and the rest at random points around
 * the "CubePointer" object. GreatMeteor picks targets, pads the list with untargeted entries,
 * shuffles it and starts one delayed coroutine per entry. Each coroutine takes a meteor from the
 * pool high above its target. The isPlaying flag refuses a new storm until a late coroutine clears
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class SceneBlueMeteorstorm : MonoBehaviour
{
    public GameObject meteorstorm;

    public bool isPlaying;

    public float radius = 2.5f;
    public float power = 7.4f;

    /// <summary>
    /// Cleared and refilled on each storm with the monsters chosen as targets.
    /// </summary>
    public List<BBMonster> monstersToKill = new List<BBMonster>();

    public void GreatMeteor()
    {
        if (isPlaying)
            return;

        isPlaying = true;

        int index = 0;

        monstersToKill.Clear();
        List<BBMonster> tempList = FindObjectsOfType<BBMonster>().ToList();

        // One monster is always picked, then each of five rolls adds another with a chance of 2 in
        // 5 (Range(0, 5) yields 0 to 4, and only 0 or 1 pass), giving one to six targets.
        index = UnityEngine.Random.Range(0, tempList.Count);
        monstersToKill.Add(tempList[index]);
        tempList.RemoveAt(index);

        for (int i = 0; i < 5; i++)
        {
            int r = UnityEngine.Random.Range(0, 5);
            if (r <= 1 && tempList.Count > 0)
            {
                index = UnityEngine.Random.Range(0, tempList.Count);
                monstersToKill.Add(tempList[index]);
                tempList.RemoveAt(index);
            }
        }

        // Untargeted meteors fill the remaining slots up to five. With six targets this value is
        // -1, the fill loop does not run, and six meteors fly.
        var nbOfMeteor = 5 - monstersToKill.Count;
        var meteors = new List<Meteor>();

        foreach (var t in monstersToKill)
        {
            meteors.Add(new Meteor(t.transform.FindChild("Body").gameObject));
        }

        for (int i = 0; i < nbOfMeteor; i++)
        {
            meteors.Add(new Meteor(null));
        }

        Common.shuffleMe(meteors);

        for (int i = 0; i < meteors.Count; i++)
        {
            // The delays are 0.5, 1.3, 2.1, 2.9 and 3.7 seconds, spaced 0.8 apart.
            PlayMeteor(meteors[i], .5f + i * .8f);
        }
    }


    public void PlayMeteor(Meteor meteor, float timeToWait)
    {
        StartCoroutine(PlayMeteorNow(meteor, timeToWait));
    }

    IEnumerator PlayMeteorNow(Meteor meteor, float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        if (meteor.Monster != null)
        {
            meteor.Monster.transform.parent.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
            // The meteor spawns 20 units above the target, offset on X and Z by whole numbers from
            // -11 to 2.
            FastPoolManager.GetPool(meteorstorm).FastInstantiate(meteor.Monster.transform.position + new Vector3(UnityEngine.Random.Range(-11, 3), 20f, UnityEngine.Random.Range(-11, 3)), meteorstorm.transform.rotation, null);
        }
        else
        {
            Vector3 Pointer = GameObject.Find("CubePointer").transform.position + new Vector3(UnityEngine.Random.Range(-11, 3), 20f, UnityEngine.Random.Range(-11, 3));
            FastPoolManager.GetPool(meteorstorm).FastInstantiate(Pointer, meteorstorm.transform.rotation, null);
        }
        // The fifth meteor, at 3.7 seconds, is the first whose delay reaches 3.5, so it ends the
        // storm and lets the next one start.
        if (timeToWait >= 3.5f)
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Holds a monster's "Body" object for an aimed strike, or null for a random one; PlayMeteorNow
    /// takes the BBMonster from that object's parent.
    /// </summary>
    public class Meteor
    {
        private GameObject monster;

        public Meteor(GameObject _monster)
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
                return this.monster;
            }
            set
            {
                this.monster = value;
            }
        }
    }
}
