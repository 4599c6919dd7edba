/*
 * Lets a card snap into a slot tagged CardHold when it touches one while PickUp is not holding it.
 * Collisions play clatter sounds under a rate limit.
 */
using UnityEngine;

public class CardHold : MonoBehaviour {
	
	public PickUp pickUp;
	public bool hasCollided = true;

    [Header("Audio")]
    public AudioClip cardChuck;
    public AudioClip[] cardClatter;
    private AudioSource audioSource;
    [Header("Audio Cooldown")]
    public float clatterCooldown = 2f; // 2 seconds cooldown
    public int maxClatterPlays = 9; // Max times the sound can be played during the cooldown
    private float lastClatterTime = -Mathf.Infinity;
    private int clatterPlayCount = 0;

    // Start is called before the first frame update
    void Start()
	{
		audioSource = GetComponent<AudioSource>();
        if (pickUp == null)
		{
			GameObject mainCam = Camera.main.gameObject;
			pickUp = mainCam.GetComponent<PickUp>();
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "CardHold" && pickUp.objectHolding != this.gameObject)
		{
			transform.parent = collider.gameObject.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			GetComponent<Rigidbody>().isKinematic = true;
			gameObject.layer = 10;
			// Turning off the slot's collider means it takes no further cards, and clearing the
			// card's tag follows.
			collider.enabled = false;
			gameObject.tag = "Untagged";
			audioSource.PlayOneShot(cardChuck);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		HandleCardClatterSound();
	}

	void HandleCardClatterSound()
	{
		// Collisions are counted in windows of clatterCooldown seconds, each started by the first
		// collision after the last window ends. Because lastClatterTime starts at minus infinity,
		// the first hit opens a window. With 2 seconds and 9 plays, a tenth hit inside one window
		// is silent.
		if (Time.time >= lastClatterTime + clatterCooldown)
		{
			lastClatterTime = Time.time;
			clatterPlayCount = 0;
		}

		if (clatterPlayCount < maxClatterPlays)
		{
			AudioUtility.PlayRandomSound(audioSource, cardClatter);
			clatterPlayCount++;
		}
	}
}
