/*
 * Tracks player health on a 0 to 100 scale, shows it as the fill of a bar image, and calls
 * GamePlayController.PlayerDead once health drops below 1. A hit sets a flag that makes Update
 * fade in a blood overlay, and a two-second coroutine clears the flag so the overlay fades out.
 * Hits during those two seconds do not restart the timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerDamage : MonoBehaviour {

	public GamePlayController GC;
	public float PlayerHealth = 100;
	public Image HealthBar;
	public Image bloodEffect;
	bool getAttack;
	
	// Use this for initialization
	void Start () {
        
		if(GC==null)
		{
			GC = FindObjectOfType<GamePlayController>();
		}
		
		HealthBar.fillAmount = PlayerHealth/100;
	}

	public void Damage(float dmg)
	{
		PlayerHealth-=dmg;

        if (!getAttack)
        {
        getAttack = true;
        StartCoroutine(_delay());
        }

		HealthBar.fillAmount = PlayerHealth/100;

		if(PlayerHealth<1){
			HealthBar.fillAmount = 0;

			GC.PlayerDead();			
		}
	}
	
	IEnumerator _delay()
	{
		yield return new WaitForSeconds(2f);
		getAttack = false;
	}
	
	// Update is called once per frame
	void Update () {

	if(getAttack){
			bloodEffect.CrossFadeAlpha(1f, 0.2f, true);
		}else{
			bloodEffect.CrossFadeAlpha(0f, 0.2f, true);
		}
	}
	
}
