/*
 * Moves and turns the game camera and plays its music. ChangePosition sets the menu pose and the
 * low and high heights for portrait or landscape. StartRun then eases from that menu pose into the
 * play pose over one second; half a second later, x-following starts and the ShaderManager is
 * switched. Once started, Update keeps the camera at half the hero's x, and ChangeY slides its
 * height between the low and high values over speedY seconds. When the current clip stops while
 * the source is enabled, Update switches to the loop clip and replays it.
 */
using UnityEngine;

public class CameraS : MonoBehaviour
{
	public Transform hero;

	private AudioSource aud;

	public AudioClip loopClip;

	private ShaderManager shadMan;

	private Animation anim;

	public bool jump;

	private bool started;

	private bool startRotation;

	private float startRotationTime;

	private bool changeY;

	private float startTime;

	private Vector3 landPositionMenu = new Vector3(2f, 1.7f, -1.9f);

	private Quaternion landRotationMenu = Quaternion.Euler(17f, 310f, 0f);

	private Vector3 portrPositionMenu = new Vector3(3.8f, 3.3f, -3.6f);

	private Quaternion portrRotationMenu = Quaternion.Euler(16f, 315f, 0f);

	private Vector3 landPosition = new Vector3(0f, 4.8f, -5.3f);

	private Quaternion landRotation = Quaternion.Euler(16f, 0f, 0f);

	private Vector3 portrPosition = new Vector3(0f, 4.8f, -5.3f);

	private Quaternion portrRotation = Quaternion.Euler(16f, 0f, 0f);

	private float portrLowY = 4.8f;

	private float portrHighY = 6.8f;

	private float landLowY = 4.8f;

	private float landHighY = 6.8f;

	/// <summary>
	/// ChangePosition copies one orientation's pair into lowY and highY, and ChangeY moves the
	/// camera between them.
	/// </summary>
	private float lowY = 4.8f;

	private float highY = 6.8f;

	/// <summary>
	/// Duration in seconds, not a speed: after ChangeY(true) at time t0, the camera reaches highY
	/// at t0 + 0.2.
	/// </summary>
	private float speedY = 0.2f;

	private bool up = true;

	/// <summary>
	/// Scaled by Settings.volumeMusic in ChangeVolume; with volumeMusic 0.5 the source plays at
	/// 0.075.
	/// </summary>
	private float startVolume = 0.15f;

	private bool portr = true;

	private void Start()
	{
		this.aud = base.transform.audio;
		this.shadMan = base.transform.GetComponent<ShaderManager>();
		this.anim = base.transform.animation;
		this.ChangeVolume();
		this.aud.Play();
	}

	private void Update()
	{
		if (this.started)
		{
			if (!this.changeY)
			{
				base.transform.position = new Vector3(this.hero.position.x / 2f, base.transform.position.y, base.transform.position.z);
			}
			else
			{
				// After speedY seconds this snaps to the target height and ends the slide; the
				// Lerp below still runs this frame, but Mathf.Lerp clamps t to 1 and writes that
				// same height. At 0.1 s into an upward slide, t is 0.5 and the height is 5.8.
				if ((Time.time - this.startTime) / this.speedY > 1f)
				{
					this.changeY = false;
					base.transform.position = new Vector3(this.hero.position.x / 2f, (!this.up) ? this.lowY : this.highY, base.transform.position.z);
				}
				if (this.up)
				{
					base.transform.position = new Vector3(this.hero.position.x / 2f, Mathf.Lerp(this.lowY, this.highY, (Time.time - this.startTime) / this.speedY), base.transform.position.z);
				}
				else
				{
					base.transform.position = new Vector3(this.hero.position.x / 2f, Mathf.Lerp(this.highY, this.lowY, (Time.time - this.startTime) / this.speedY), base.transform.position.z);
				}
			}
		}
		if (this.startRotation)
		{
			float elapsed = Time.time - this.startRotationTime;
			// One-second ease from the orientation's menu pose into the play pose; t is the seconds
			// elapsed since StartRun.
			if (elapsed < 1f)
			{
				// Both orientations end on portrPosition and portrRotation, whose values match
				// landPosition and landRotation.
				base.transform.localPosition = Vector3.Lerp((!this.portr) ? this.landPositionMenu : this.portrPositionMenu, this.portrPosition, elapsed);
				base.transform.localRotation = Quaternion.Lerp((!this.portr) ? this.landRotationMenu : this.portrRotationMenu, this.portrRotation, elapsed);
			}
			else
			{
				this.startRotation = false;
			}
		}
		// Start plays whatever clip the source already holds; after it ends, the loop clip takes
		// over and is restarted each time it stops.
		if (!this.aud.isPlaying && this.aud.enabled)
		{
			this.aud.clip = this.loopClip;
			this.aud.Play();
		}
	}

	public void ResetPosition()
	{
		// Stops ChangePosition pinning local y and z, then restores the play offset and puts the
		// parent 0.3 units behind the hero in z.
		base.transform.GetComponent<ChangePosition>().ResetPosition();
		base.transform.localPosition = this.portrPosition;
		Vector3 position = this.hero.position;
		position.z -= 0.3f;
		base.transform.parent.position = position;
	}

	public void SwitchShaderManager()
	{
		this.shadMan.SwitchUpdate();
	}

	public void PlayAnimation(string name, bool blend = false)
	{
		if (!blend)
		{
			this.anim.Play(name);
		}
		else
		{
			this.anim.Blend(name);
		}
	}

	public void BendMaterial(Material mat)
	{
		// Replaces the last entry of the ShaderManager's material array, so that array must not be
		// empty.
		this.shadMan.mats[this.shadMan.mats.Length - 1] = mat;
	}

	/// <summary>
	/// StartRun calls this by name through Invoke, so renaming it silently breaks the delayed
	/// start.
	/// </summary>
	private void StartDelay()
	{
		this.started = true;
		this.SwitchShaderManager();
	}

	public void ChangeVolume()
	{
		// ChangeVolume can run before Start, so it fetches the AudioSource itself while aud is
		// still unset.
		if (!this.aud)
		{
			this.aud = base.audio;
		}
		this.aud.volume = this.startVolume * Settings.volumeMusic;
	}

	public void ChangePosition(bool portr)
	{
		this.portr = portr;
		if (portr)
		{
			base.transform.localPosition = this.portrPositionMenu;
			base.transform.localRotation = this.portrRotationMenu;
			this.lowY = this.portrLowY;
			this.highY = this.portrHighY;
		}
		else
		{
			base.transform.localPosition = this.landPositionMenu;
			base.transform.localRotation = this.landRotationMenu;
			this.lowY = this.landLowY;
			this.highY = this.landHighY;
		}
	}

	public void StartRun()
	{
		base.Invoke("StartDelay", 0.5f);
		this.startRotation = true;
		this.startRotationTime = Time.time;
	}

	/// <summary>
	/// The slide always starts from the opposite end: up lerps from lowY to highY whatever the
	/// current height is.
	/// </summary>
	public void ChangeY(bool up)
	{
		this.up = up;
		this.changeY = true;
		this.startTime = Time.time;
	}
}
