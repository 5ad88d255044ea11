using UnityEngine;

public class MenuCreerCoins : MonoBehaviour {
	
	public GameObject PrefabCoins;
	private float dt;
	private float posx;
	private float poxy;
	
	// Use this for initialization
	void Start () {
		dt=0;
	}
	
	// Update is called once per frame
	void Update () {
		dt += Time.deltaTime;
		// One coin about every 0.5 s. Resetting to 0 drops the overshoot, so spacing runs slightly
		// longer than 0.5 s.
		if(dt>0.5f){
			
			dt =0;
			Instantiate(PrefabCoins,new Vector3(Random.Range(-6f,-5f),5 ,Random.Range(10f,11f)),transform.rotation);
		}
		
	}
}
