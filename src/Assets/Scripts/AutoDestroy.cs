using UnityEngine;

public class AutoDestroy : MonoBehaviour 
{
	private ATweener[] tweens;
	
	// Use this for initialization
	void Start () 
	{
		tweens = this.GetComponents<ATweener>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool destroy = true;
		foreach( ATweener tween in tweens 	)
			if( !tween.isFinished )
				destroy = false;
		if( destroy )
			Destroy(this.gameObject);
	}
}
