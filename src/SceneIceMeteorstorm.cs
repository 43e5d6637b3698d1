/*
 * Launches a meteor storm whose size grows with the number of monsters in the scene. GreatMeteor
 * picks random monster targets, pads the list with untargeted strikes near "CubePointer", shuffles
 * it and starts one delayed coroutine per strike. Each call schedules a complete new set of
 * strikes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class SceneIceMeteorstorm : MonoBehaviour
{
    public GameObject meteorstorm;

    /// <summary>
    /// Base number of strikes; GreatMeteor adds one for every ten monsters found.
    /// </summary>
    private int nbOfThunder = 6;

    public List<BBMonster> monstersToKill = new List<BBMonster>();

    public void GreatMeteor()
    {
        int index = 0;

        monstersToKill.Clear();
        List<BBMonster> tempList = FindObjectsOfType<BBMonster>().ToList();
        // This local shadows the field. For example, 25 monsters give 6 + 25 / 10 = 8 strikes and
        // 8 rolls.
        int nbOfThunder = this.nbOfThunder + tempList.Count / 10;

        index = UnityEngine.Random.Range(0, tempList.Count);
        monstersToKill.Add(tempList[index]);
        tempList.RemoveAt(index);

        for (int i = 0; i < nbOfThunder; i++)
        {
            // After the one target always picked, each roll adds another with a chance of 2 in 5
            // while monsters remain.
            int r = UnityEngine.Random.Range(0, 5);
            if (r <= 1 && tempList.Count > 0)
            {
                index = UnityEngine.Random.Range(0, tempList.Count);
                monstersToKill.Add(tempList[index]);
                tempList.RemoveAt(index);
            }
        }

        // Leftover slots become untargeted strikes. If targets outnumber the slots, the value is
        // negative and none are added.
        var nbOfMeteor = nbOfThunder - monstersToKill.Count;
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
            // Strikes begin after 0.5 seconds and follow every 0.8 seconds.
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
            // Spawns 20 units above the body, offset on X and Z by whole numbers from -11 to 2.
            FastPoolManager.GetPool(meteorstorm).FastInstantiate(meteor.Monster.transform.position + new Vector3(UnityEngine.Random.Range(-11, 3), 20f, UnityEngine.Random.Range(-11, 3)), meteorstorm.transform.rotation, null);
        }
        else
        {
            Vector3 Pointer = GameObject.Find("CubePointer").transform.position + new Vector3(UnityEngine.Random.Range(-11, 3), 20f, UnityEngine.Random.Range(-11, 3));
            FastPoolManager.GetPool(meteorstorm).FastInstantiate(Pointer, meteorstorm.transform.rotation, null);
        }
    }

    /// <summary>
    /// Wraps the "Body" object of a targeted monster; a null value means a strike at a random point
    /// near "CubePointer".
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
                return monster;
            }
            set
            {
                monster = value;
            }
        }
    }
}
