/*
 * Base class for mission backgrounds that freezes and resumes their animators and particle
 * systems. StartAnimation and StopAnimation work as a pair. The isPause flag chooses whether the
 * pause overlay or the normal freeze overlay is lowered or raised, the background animators are
 * toggled, and particles are paused or played one frame later. Subclasses extend these calls with
 * their own animators and timed loops.
 */
using UnityEngine;
using System.Collections;

public abstract class CustomBackground : MonoBehaviour
{
	public Animator[] backgroundAnimators;


	public ParticleSystem[] particleSystems;

	public GameObject freezeAnimation;
	public GameObject freezePauseAnimation;
	/// <summary>
	/// Particles are advanced two seconds and then paused, so a background starts with a frozen,
	/// already-running particle state instead of an empty one.
	/// </summary>
	public virtual void Awake() {
		StartCoroutine(PauseParticles ());
	}
	
	public virtual void StartCountdownAnimation()
	{
	}

	public virtual void StartAnimation(bool isPause)
	{
		if (isPause) {
			DeactivateFreezeAnimationPause ();
		} 
		else {
			DeactivateFreezeAnimation ();
		}
		EnableAnimator();
		StartCoroutine(ResumeParticles ());
	}
	
	public virtual void StopAnimation(bool isPause)
	{
		if (isPause) {
			ActivateFreezeAnimationPause ();
		}
		else {
			ActivateFreezeAnimation ();
		}
		DisableAnimator();
		StartCoroutine(StopParticles ());
	}


	/// <summary>
	/// Sets "in" whether or not the pause overlay is active; the three helpers below skip overlays
	/// that are inactive in the hierarchy.
	/// </summary>
	public void ActivateFreezeAnimationPause ()
	{
		freezePauseAnimation.GetComponent<Animator> ().SetBool ("in", true);
	}
	public void DeactivateFreezeAnimationPause ()
	{
		if (freezePauseAnimation.activeInHierarchy) {
			freezePauseAnimation.GetComponent<Animator> ().SetBool ("in", false);
		}
	}
	public void ActivateFreezeAnimation ()
	{
		if (freezeAnimation.activeInHierarchy) {
			freezeAnimation.GetComponent<Animator> ().SetBool ("in", true);
		}
	}
	public void DeactivateFreezeAnimation ()
	{
		if (freezeAnimation.activeInHierarchy){
			freezeAnimation.GetComponent<Animator> ().SetBool ("in", false);
		}
	}
	
	public virtual void EnableAnimator()
	{
		foreach(Animator a in backgroundAnimators)
		{
			a.enabled=true;
		}
	}

	/// <summary>
	/// Each particle coroutine waits one frame before touching the systems.
	/// </summary>
	public virtual IEnumerator PauseParticles(){
		yield return null;
		foreach(ParticleSystem ps in particleSystems){
			ps.Simulate (2f);
			ps.Pause();
		}

	}

	/// <summary>
	/// Uses Pause rather than Stop, so ResumeParticles continues each system from where it was
	/// frozen.
	/// </summary>
	public virtual IEnumerator StopParticles(){
		yield return null;
		foreach(ParticleSystem ps in particleSystems){
			ps.Pause();
		}
	}

	public virtual IEnumerator ResumeParticles()
	{
		yield return null;
		foreach(ParticleSystem ps in particleSystems){
			ps.Play();
		}
	}
	
	public virtual void DisableAnimator()
	{
		foreach(Animator a in backgroundAnimators)
		{
			a.enabled=false;
		}
	}

	/// <summary>
	/// Only the shared background animators are scaled here; subclasses add their own.
	/// </summary>
	public virtual void ManageAnimatorSpeed(float speed) {
		foreach (Animator a in backgroundAnimators) {
			a.speed = speed;
		}
	}
}
