/*
 * On Awake, moves this object to a randomly chosen spawn point and copies that point's local
 * rotation, with every point equally likely.
 */
using UnityEngine;

public class PlayerPositionSwitcher : MonoBehaviour
{
    public Transform[] randomPoints;

    void Awake()
    {
        int index = Random.Range(0, randomPoints.Length);
        this.transform.position = randomPoints[index].position;
        this.transform.localEulerAngles = new Vector3( randomPoints[index].localEulerAngles.x,  randomPoints[index].localEulerAngles.y,  randomPoints[index].localEulerAngles.z);
    }
}
