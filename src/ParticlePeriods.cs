/*
 * Cycles the emission rate of every listed particle system through a rise to full, a hold, a fall
 * to zero and a pause. A coroutine switches the states and Update moves the rate. All systems
 * share one rate, derived from the first system's starting rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticlePeriods : MonoBehaviour {
	public List<ParticleSystem> WeatherParticles;
	public float periodUpToMax = 2;
	public float periodMax = 2;
	public float periodDownToMin = 2;
	public float periodMin = 2;
	public float emissionCurrent = 0;
	private float[] startIntensity;
	public enum STATE {UP_TO_MAX,MAX,DOWN_TO_MIN,MIN};
	public STATE currentState;
	
	void Start () {
		startIntensity = new float[WeatherParticles.Count];
		for (int i = 0; i < WeatherParticles.Count; i++) {
			startIntensity[i] = WeatherParticles[i].emissionRate;
		}
		currentState = STATE.UP_TO_MAX;
		StartCoroutine ( PeriodStart() );
	}
	
	void Update () {
		if (currentState == STATE.UP_TO_MAX) {
			// The rate rises linearly; with a starting rate of 100 and periodUpToMax 2, it gains
			// 50 per second and is clamped at 100.
			emissionCurrent += startIntensity[0] / periodUpToMax * Time.deltaTime;
			if (emissionCurrent >= startIntensity[0]) {
				emissionCurrent = startIntensity[0];
			}
		}
		else if (currentState == STATE.MAX) {
			emissionCurrent = startIntensity[0];
		}
		else if (currentState == STATE.DOWN_TO_MIN) {
			emissionCurrent -= startIntensity[0] / periodDownToMin * Time.deltaTime;
			if (emissionCurrent <= 0) {
				emissionCurrent = 0;
			}
		}
		else if (currentState == STATE.MIN) {
			emissionCurrent = 0;
		}
		
		for (int i = 0; i < WeatherParticles.Count; i++) {
			WeatherParticles[i].emissionRate = emissionCurrent;
		}
	}
	
	/// <summary>
	/// Each pass waits out the four phases in order, then starts a fresh copy of itself for the
	/// next cycle.
	/// </summary>
	IEnumerator PeriodStart () {
		if (currentState == STATE.UP_TO_MAX) {
			yield return new WaitForSeconds ( periodUpToMax );
			currentState = STATE.MAX;
		}
		if (currentState == STATE.MAX) {
			yield return new WaitForSeconds ( periodMax );
			currentState = STATE.DOWN_TO_MIN;
		}
		if (currentState == STATE.DOWN_TO_MIN) {
			yield return new WaitForSeconds ( periodDownToMin );
			currentState = STATE.MIN;
		}
		if (currentState == STATE.MIN) {
			yield return new WaitForSeconds ( periodMin );
			currentState = STATE.UP_TO_MAX;
		}
		StopCoroutine ( "PeriodStart" );
		StartCoroutine ( PeriodStart() );
	}
}
