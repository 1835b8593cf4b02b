/*
 * Respawns any colliding object that carries a BallScript, first logging this object's name as an
 * error.
 */
using UnityEngine;


public class TerrainHit : MonoBehaviour
{


	public void OnCollisionEnter (Collision col)
	{
		if (col.collider.GetComponent<BallScript> () != null)
		{
			Debug.LogError("Item HIT IS " + this.gameObject.name);

			col.collider.GetComponent<BallScript> ().Respawn ();
		}
	}

}
