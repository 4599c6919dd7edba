using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Telekinesis: a raycast picks a target, one coroutine lifts it 0.2 units, a second pulls it into
/// holdPos, then it can be rotated, dropped or thrown. canDrop blocks drop and throw while any of
/// these stages runs.
/// </summary>
public class PickUp : MonoBehaviour
{
    // Player
    [Header("Player")]
    public GameObject player;
    public Transform holdPos;
    public float throwForce;
    bool canDrop = true;

    // Pick Up
    [Header("Pick Up")]
    public float pickUpRange;
    public float floatingSpeed;
    public float pickUpSpeed;
    public bool pickUpCheck;
    bool firstCouroutineCheck;
    bool couroutineCheck;
    public bool floatCheck;
    public float rotationSens;
    public GameObject targetObj;
    public GameObject objectHolding;
    public float objectHoldingMass;
    public Rigidbody objectHoldingRb;
    public Transform rotatePosition;
    public Transform dropPosition;
    int layerNo;
    PlayerCamera playerCam;
    float oriSenX;
    float oriSenY;

    // Animator
    [Header ("Animator")]
    public Animator anim;

    // UI
    [Header("UI")]
    public GameObject hoverText;
    public GameObject afterPickedUpText;

    // Audio

    private AudioSource audioSource; // Reference to the AudioSource component

    // Array of throw sound names
    private string[] telekinesisThrowSounds = {
    "TelekenesisThrow1",
    "TelekenesisThrow2",
    "TelekenesisThrow3"
    };

    [Header("Audio")]
    // Pitch Variation Based on Distance
    public float pitchMaxDistance = 3f;
    public float pitchMinDistance = 1f;

    // Reference To Audio Manager
    private AudioManager audioManager;

    // to trigger telekinesisHoldLoop sound to hump close in volume after telekinesis has finished
    private bool telekinesisReached = false;

    // Particles
    [Header("Particles")]
    public ParticleSystem telekinesisThrowStreaks;
    public ParticleSystem telekinesisThrowRing;

    // telekinesisStartFX
    public GameObject telekinesisStartFX;

    // telekinesisTrail
    public GameObject telekinesisTrail;

    // hover over particle
    private Light objectLight;
    private GameObject lastSelectedObject;

    void Start()
    {
        // NameToLayer returns -1 when the layer does not exist, and that value is later set on the
        // held object.
        layerNo = LayerMask.NameToLayer("HoldLayer");
        playerCam = GetComponent<PlayerCamera>();
        // The original sensitivities are kept so RotateObj can zero them while rotating and then
        // put them back.
        oriSenX = playerCam.senX;
        oriSenY = playerCam.senY;

        // UI
        hoverText.SetActive(false);
        afterPickedUpText.SetActive(false);

        // audio
        audioSource = GetComponent<AudioSource>();
        audioManager = FindObjectOfType<AudioManager>();

        telekinesisReached = false;
    }


    // Update is called once per frame
    void Update()
    {
        // if player can pickup
        if (objectHolding == null)
        {
            // pick up raycast
            RaycastHit hit;
            // The prompt raycast runs every frame while nothing is held, to show hover text and
            // light.
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, pickUpRange))
            {
                // if pick up object
                if (hit.transform.gameObject.tag == "CanPickUp")
                {
                    hoverText.SetActive(true);

                    // Only a newly aimed object gets a new trail; its first child is destroyed
                    // first, so it must be the old trail and not another child.
                    if (hit.transform.gameObject != lastSelectedObject)
                    {
                        // remove prompt for last selected object
                        if (lastSelectedObject != null)
                        {
                            RemovePickUpPrompt();
                        }

                        // hover over particle
                        lastSelectedObject = hit.transform.gameObject;

                        // delete existing particles
                        if (lastSelectedObject.transform.childCount > 0)
                        {
                            Destroy(lastSelectedObject.transform.GetChild(0).gameObject);
                        }

                        // Instantiate the trail
                        Instantiate(telekinesisTrail, lastSelectedObject.transform);
                    }

                    // toggle light
                    objectLight = lastSelectedObject.GetComponent<Light>(); // Assuming the light is on the same object

                    if (objectLight != null)
                    {
                        objectLight.enabled = true;
                    }
                }
                else
                {
                    RemovePickUpPrompt();
                }
            }
            else
            {
                RemovePickUpPrompt();
            }

            // check the E key before raycasting again to save resources
            if (Input.GetKeyDown(KeyCode.E))
            {
                // Check if the raycast is hitting the object
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, pickUpRange))
                {
                    if (hit.transform.gameObject.tag == "CanPickUp")
                    {
                        // but before that, update the text box to make it hidden before hitting itself
                        hoverText.SetActive(false);

                        // pick up the anomoly floating
                        if (!floatCheck)
                        {
                            // Stage one: the collider is off and the body kinematic so the lift
                            // coroutine moves it without physics.
                            canDrop = false;
                            targetObj = hit.transform.gameObject;
                            floatCheck = true;
                            targetObj.GetComponent<Collider>().enabled = false;
                            targetObj.GetComponent<Rigidbody>().isKinematic = true;
                            // The flag stops a second lift coroutine if E is pressed again before
                            // the first ends.
                            if (!firstCouroutineCheck)
                            {
                                firstCouroutineCheck = true;
                                StartCoroutine(MoveFromPointToPoint());
                            }

                            telekinesisReached = false;

                            // audioManager is used without a null check, so one must exist in the
                            // scene.
                            audioManager.Play("TelekenesisStart");

                            // camera shake when picking up
                            if (EZCameraShake.CameraShaker.Instance != null)
                            {
                                EZCameraShake.CameraShaker.Instance.ShakeOnce(0.25f, 1.5f, 1f, 1f);
                            }

                            anim.SetBool("telekinesisOn", true);

                            // Clears any old throw flag so this object cannot count as a thrown
                            // hit when picked up.
                            anim.SetBool("isThrowing", false);

                            // telekinesis Start particles

                            if (telekinesisStartFX != null)
                            {
                                telekinesisStartFX.transform.position = targetObj.transform.position;
                                telekinesisStartFX.GetComponent<ParticleSystem>().Play();
                            }
                        }
                    }
                }
            }

            // remove text box after player picks up an item
            afterPickedUpText.SetActive(false);
            
        }
        else
        {
            // UI
            afterPickedUpText.SetActive(true);

            MoveObj();

            RotateObj();

            // Input is read only after both pull-in stages and the 0.4 s delay in PickUpClear, or
            // while R is not held.
            if (canDrop == true)
            {
                // Drop the held item
                if (Input.GetKeyDown(KeyCode.E))
                {
                    // Called before DropObj and ThrowObj so a held object inside a wall is pulled
                    // back first.
                    StopClipping();

                    DropObj();
                }

                // toss the held item
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    StopClipping();

                    ThrowObj();
                }

                if(telekinesisReached == false)
                {
                    // Runs once per pickup after the pull-in and fades the hold loop volume to
                    // 0.05 over 1 s; the flag also stops pitch updates in MoveObj.
                    audioManager.SetGradualVolume("TelekenesisHoldLoop", 0.05f, 1f);
                    telekinesisReached = true;
                }
            }
        }
    }

    // remove pick up text
    private void RemovePickUpPrompt()
    {
        hoverText.SetActive(false);

        // toggle off light
        if (objectLight != null)
        {
            objectLight.enabled = false;
        }
    }

    // pick up object
    void PickUpObj()
    {
        if (targetObj != null)
        {
            if (targetObj.GetComponent<Rigidbody>())
            {
                // Reached only from the end of MoveFromPointToPoint; setting objectHolding here
                // switches Update to the holding branch.
                objectHolding = targetObj;
                objectHolding.GetComponent<Collider>().enabled = false;
                objectHoldingRb = targetObj.GetComponent<Rigidbody>();
                objectHoldingRb.isKinematic = true;

                // hold objects in layer so that player can see whole object
                objectHolding.layer = layerNo;

                // ignore player object
                Physics.IgnoreCollision(objectHolding.GetComponent<Collider>(), player.GetComponent<Collider>(), true);

                // each pickup starts the loop at full volume, as the last one faded it
                audioManager.SetVolume("TelekenesisHoldLoop", 1f);
                audioManager.Play("TelekenesisHoldLoop");

                // mark glass shards as picked up
                if (targetObj.name.Contains("Shards"))
                {
                    // Shards require a PlayerGlass component, or this line will fail.
                    targetObj.GetComponent<PlayerGlass>().glassShardPickup = true;
                }
            }
        }
    }

    // drop object
    void DropObj()
    {
        // undo changes on picked up object prefab
        objectHolding.transform.localPosition = dropPosition.transform.localPosition;
        objectHolding.GetComponent<Collider>().enabled = true;
        Physics.IgnoreCollision(objectHolding.GetComponent<Collider>(), player.GetComponent<Collider>(), false);
        objectHolding.layer = 0; // objects generally only use layer of default
        objectHoldingRb.isKinematic = false;

        // prep values for next pick up
        Physics.SyncTransforms();
        objectHolding.transform.parent = null;
        objectHolding = null;
        targetObj = null;
        pickUpCheck = false;
        // Clearing these flags is what lets the next E press start a new pickup.
        floatCheck = false;

        // handle telekinesis logic
        anim.SetBool("telekinesisOn", false);
        audioManager.Stop("TelekenesisHoldLoop");
    }

    // move object to target position
    void MoveObj()
    {
        if (objectHolding != null)
        {
            // Starts the pull-in only once per pickup: pickUpCheck is set after it ends,
            // couroutineCheck while it runs.
            if (!pickUpCheck && !couroutineCheck)
            {
                couroutineCheck = true;
                canDrop = false;
                StartCoroutine(MoveFromPointToPointPt2());
            }

            if (pickUpCheck && objectHolding.transform.parent == holdPos.transform)
            {
                // Snaps back to the holder each frame to undo any drift once the object is
                // parented.
                objectHolding.transform.localPosition = Vector3.zero;
            }
        }

        // adjust loop sound pitch variation
        if(telekinesisReached == false)
        {
            UpdateTelekinesisLoopPitch();
        }
    }

    void UpdateTelekinesisLoopPitch()
    {
        if (objectHolding != null)
        {
            // Calculate the distance between the player and the picked-up object
            float currentDistance = Vector3.Distance(player.transform.position, objectHolding.transform.position);

            // Calculate pitch based on distance
            float pitch = CalculatePitchBasedOnDistance(currentDistance, pickUpRange);

            // Apply pitch to telekinesis loop
            audioManager.SetPitch("TelekenesisHoldLoop", pitch);
        }
    }

    float CalculatePitchBasedOnDistance(float currentDistance, float maxDistance)
    {
        // Pitch follows distance: with pickUpRange 5 and defaults 3 and 1, 0 units gives pitch 1,
        // 2.5 gives 2, 5 gives 3.
        currentDistance = Mathf.Clamp(currentDistance, 0f, maxDistance);

        // Lerp between min and max pitch based on the distance
        return Mathf.Lerp(pitchMaxDistance, pitchMinDistance, 1f - (currentDistance / maxDistance));
    }

    // rotate object
    void RotateObj()
    {
        if (Input.GetKey(KeyCode.R))
        {
            canDrop = false;
            // While R is held the object moves to rotatePosition and the camera is locked by
            // zeroing sensitivity; the early return skips restoring it.
            objectHolding.transform.position = rotatePosition.position;
            playerCam.senX = 0;
            playerCam.senY = 0;
            float rotX = Input.GetAxis("Mouse Y") * rotationSens;
            float rotY = Input.GetAxis("Mouse X") * rotationSens;
            // Mouse Y turns around the down axis and Mouse X around the right axis, both in the
            // object's local space.
            objectHolding.transform.Rotate(Vector3.down, rotX);
            objectHolding.transform.Rotate(Vector3.right, rotY);
            return;
        }
        else if (Input.GetKeyUp(KeyCode.R))
        {
            // make sure object is in holder when stop rotating object
            if (objectHolding.transform.parent == holdPos.transform)
            {
                objectHolding.transform.localPosition = Vector3.zero;
            }

            // drop and throw come back only once the pull-in has ended
            if (pickUpCheck)
            {
                canDrop = true;
            }
        }

        // Runs on every frame R is not held, so the sensitivity changed for rotation is always
        // restored.
        playerCam.senX = oriSenX;
        playerCam.senY = oriSenY;
        
    }

    // throw object when holding
    void ThrowObj()
    {
        Vector3 mousePos = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(mousePos);

        anim.SetBool("isThrowing", true);
        anim.SetBool("telekinesisOn", false);

        Physics.IgnoreCollision(objectHolding.GetComponent<Collider>(), player.GetComponent<Collider>(), false);
        objectHolding.layer = 0;
        objectHoldingRb.isKinematic = false;
        objectHolding.transform.parent = null;
        RaycastHit hit;
        // The object flies toward whatever the mouse ray hits; if the ray hits nothing it is
        // released with no force.
        if (Physics.Raycast(ray, out hit))
        {
            // The direction is normalized, so the throw speed depends only on throwForce and mass,
            // not on target distance.
            Vector3 throwDirection = (hit.point - objectHolding.transform.position).normalized;
            objectHoldingRb.AddForce(throwDirection * throwForce, ForceMode.Impulse);
        }
        // the collider comes back after the aim ray, so the ray cannot hit the thrown object itself
        objectHolding.GetComponent<Collider>().enabled = true;
        objectHolding = null;
        targetObj = null;
        pickUpCheck = false;
        floatCheck = false;

        // SFX - Play a random throw sound
        audioManager.PlayRandomSoundAndPitch(telekinesisThrowSounds, Random.Range(0.9f, 1.1f));

        // Stop TelekenesisHoldLoop
        audioManager.Stop("TelekenesisHoldLoop");

        // camera shake when object is thrown
        if (EZCameraShake.CameraShaker.Instance != null)
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(3f, 4f, 0f, 0.5f);
        }

        // thrown particles
        telekinesisThrowStreaks.Play();
        telekinesisThrowRing.Play();
    }

    // stop clipping object
    void StopClipping()
    {
        var clipRange = Vector3.Distance(objectHolding.transform.position, transform.position);
        RaycastHit[] hits;
        hits = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.forward), clipRange);
        // if there is something between the object and the player: the held collider is off, so
        // one hit is enough
        if (hits.Length > 0)
        {
            // The object is pulled to 0.1 below the camera so it is not released inside the
            // blocking geometry.
            objectHolding.transform.position = transform.position + new Vector3(0f, -0.1f, 0f);
        }
    }

    // move object from original spot to very close to camera first
    IEnumerator MoveFromPointToPoint()
    {
        float timeElapsed = 0;

        Vector3 initialPosition = targetObj.transform.position;
        Vector3 targetPosition = new Vector3(targetObj.transform.position.x, targetObj.transform.position.y + 0.2f, targetObj.transform.position.z);

        // floatingSpeed is a duration in seconds, not a speed: larger values make the lift slower.
        while (timeElapsed < floatingSpeed)
        {
            targetObj.transform.position = Vector3.Lerp(initialPosition, targetPosition, timeElapsed / floatingSpeed);
            timeElapsed += Time.deltaTime;
            canDrop = false;
            yield return null;
        }
        // The loop stops before t reaches 1, so the final position is set exactly.
        targetObj.transform.position = targetPosition;

        firstCouroutineCheck = false;

        PickUpObj();
    }

    // move object from very close to camera to holding spot of camera
    IEnumerator MoveFromPointToPointPt2()
    {
        Vector3 targetPosition = holdPos.transform.position;
        float timeElapsed = 0;

        if (objectHolding != null)
        {
            Vector3 initialPosition = objectHolding.transform.position;


            while (timeElapsed < pickUpSpeed)
            {
                // The target is read again each frame because holdPos moves with the camera during
                // the pull.
                targetPosition = holdPos.transform.position;
                float t = timeElapsed / pickUpSpeed;
                objectHolding.transform.position = Vector3.Lerp(initialPosition, targetPosition, t);
                timeElapsed += Time.deltaTime;

                yield return null;
            }
            objectHolding.transform.position = targetPosition;

            objectHolding.transform.parent = holdPos.transform;
            objectHolding.transform.localPosition = Vector3.zero;
        }

        pickUpCheck = true;
        couroutineCheck = false;

        floatCheck = false;

        // Drop and throw are released 0.4 s after arrival so the E press that started the pickup
        // cannot drop it at once.
        if (!canDrop)
        {
            // after sucking in, allow the object to be able to be dropped
           Invoke("PickUpClear", 0.4f);
        }
    }

    void PickUpClear()
    {
        if (!canDrop)
        {
            if (objectHolding != null && objectHolding.GetComponent<CardHold>())
            {
                // Arms CardHold objects for one hit only after they are fully held.
                objectHolding.GetComponent<CardHold>().hasCollided = false;
            }
            canDrop = true;
        }
    }
}
