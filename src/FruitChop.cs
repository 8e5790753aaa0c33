/*
 * Splits a fruit into two rigidbody halves. DoChopAnim restores the halves' cached local positions
 * and places the blast origin beside the object. ExplodeFruit then releases and blasts the halves,
 * and after killTime Cleanup refreezes them and moves the object to spawnPosition.
 */
using UnityEngine;
using System.Collections;

public class FruitChop : MonoBehaviour
{
	public Rigidbody fruitFront;
	public Rigidbody fruitBack;
	public float topForce;
	public float bottomForce;
	public Vector3 explosionOffset;
	public Vector3 spawnPosition;
	public float killTime;

	Transform myTransform;
	Vector3 fruitFrontInitialPos;
	Vector3 fruitBackInitialPos;
	
	public void Awake() {
		myTransform = this.gameObject.transform;
		fruitFrontInitialPos = this.fruitFront.gameObject.transform.localPosition;
		fruitBackInitialPos = this.fruitBack.gameObject.transform.localPosition;
		fruitFront.isKinematic = true;
		fruitBack.isKinematic = true;
	}
	
	public void DoChopAnim() {
		fruitFront.transform.localPosition = fruitFrontInitialPos;
		fruitBack.transform.localPosition = fruitBackInitialPos;
		// The blast origin sits 0.5 units toward the side of the scene the object is on, so a
		// fruit right of x = 0 is blasted from its right side.
		if (transform.position.x > 0f) {
			explosionOffset = new Vector3(0.5f, 0, 0);
		} else {
			explosionOffset = new Vector3(-0.5f, 0, 0);
		}
		explosionOffset += myTransform.position;
		
		ExplodeFruit();
	}
	
	public void ExplodeFruit()
	{
		fruitFront.isKinematic = false;
		fruitBack.isKinematic = false;
		fruitFront.AddExplosionForce(topForce, explosionOffset, 10f, 10f);
		fruitBack.AddExplosionForce(bottomForce, explosionOffset, 10f, 100f);
		StartCoroutine(Cleanup());
	}

	IEnumerator Cleanup()
	{
		yield return new WaitForSeconds(killTime);
		fruitFront.isKinematic = true;
		fruitBack.isKinematic = true;
		myTransform.localPosition = spawnPosition;
	}
}
