/*
 * Activates this GameObject only when the passed wave number equals waveNo.
 */
using UnityEngine;

public class EnableWeapon : MonoBehaviour
{

    public int waveNo;


    public void EnableObject(int currentWave)
    {
        if (waveNo == currentWave)
        {
            gameObject.SetActive(true);
        }
    }
}
