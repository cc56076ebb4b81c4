/*
 * Shows a particle system and plays it again at random intervals of about particleInterval seconds
 * until Stop. Calling Play twice before Stop starts two chains, and Stop cancels both.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	public ParticleSystem particle;
	public float particleInterval = 1;

	public void Play()
	{
		particle.gameObject.SetActive(true);
		// The first play is scheduled once; each play schedules the next.
		Invoke("PlayParticle", UnityEngine.Random.Range(0f, particleInterval));
	}
	
	public void Stop()
	{
		CancelInvoke("PlayParticle");
		particle.gameObject.SetActive(false);
	}

	void PlayParticle()
	{
		particle.Play();
		Invoke("PlayParticle", UnityEngine.Random.Range(particleInterval - 0.5f, particleInterval + 0.5f));
	}
}
