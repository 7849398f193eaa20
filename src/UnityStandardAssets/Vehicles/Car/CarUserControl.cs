/*
 * Drives the car from cross-platform input on each physics step and handles everything that
 * depends on how far and how long it travels. Start applies upgrades and rebuilds the level and
 * per-car best distance from a comma-separated PlayerPrefs string keyed by scene build index.
 * FixedUpdate drains fuel, ends the run on empty fuel or a driver hit, and applies drive, jump and
 * torque. It then updates records, level-ups and coin rewards, saving whenever something changed.
 * While airborne it sends flips, spins and rolls to the trick block.
 */
using System;
using UnityEngine;          // User control script is to take inputs from keyboard and call appropiate methods from Car control script.
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
namespace UnityStandardAssets.Vehicles.Car
{
    [RequireComponent(typeof (CarController))]
    public class CarUserControl : MonoBehaviour
    {
        private CarController m_Car; // the car controller we want to use
        /// <summary>
        /// level and levelDistance advance together only through increaseLevel, so the distance
        /// target always matches the level count.
        /// </summary>
        private int level = 0;
        private float levelDistance = 100f;
        private float levelDistanceAddon = 50f;
        private float distanceFromCenter;
        public float furthestDistance;
        private float consumptionRate;
        private UpdateCoins coins;
        private Slider fuelSlider;
        private EasySuspension sus;
        private GameObject compass;
        private float loadedDistance;
        private Text distance;
        /// <summary>
        /// In the saved record, index 0 holds the level count and index carNumber holds that car's
        /// best distance.
        /// </summary>
        private string[] loadParts;
        /// <summary>
        /// lastRot holds the previous step's local Euler angles. deltas sums per-axis rotation in
        /// degrees until a full 360 triggers a trick.
        /// </summary>
        private float[] lastRot = new float[3];
        private float[] deltas = new float[3];

        private float airtime;
        private int rewardedAirtime;
        private float tillAirtimeReward = .5f;
        private bool justLeftGround;
        private Vector3 front;
        private TrickScriptHelper tricks;

        public bool headHit=false;
        public bool lostDriver = false;
        public bool gameOver = false;

        private void Awake()
        {
            // get the car controller
            m_Car = GetComponent<CarController>();
            consumptionRate = GetComponent<EasySuspension>().fuelConsumption;
            fuelSlider = GameObject.FindGameObjectWithTag("FuelSlider").GetComponent<Slider>();
            sus = GetComponent<EasySuspension>();
        }

        private void Start()
        {
            compass = GameObject.FindGameObjectWithTag("Compass");
            coins = GameObject.FindGameObjectWithTag("CoinScore").GetComponent<UpdateCoins>();
            distance = GameObject.FindGameObjectWithTag("Distance").GetComponent<Text>();
            tricks = GameObject.FindGameObjectWithTag("TrickBlock").GetComponent<TrickScriptHelper>();
            foreach (Upgrade upgrade in GameManager.instance.upgrades) upgrade.issueUpgrade();
            try
            {
                string getLevel = PlayerPrefs.GetString("level"+ UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                // With no saved key the string is empty, and level and loadedDistance both stay 0,
                // either through a failed parse or a caught out-of-range index.
                loadParts = getLevel.Split(new char[] { ',' });
                int levelCount;
                if(int.TryParse(loadParts[0],out levelCount))
                {
                    // Replaying increaseLevel rebuilds levelDistance, so it does not need to be
                    // stored.
                    for (int i = 0; i < levelCount; i++)
                    {
                        increaseLevel();
                    }
                }
                float.TryParse(loadParts[sus.carNumber], out loadedDistance);
            }
            catch (Exception) { }           
        }

        private bool isGrounded()
        {
            // The car counts as grounded if any wheel touches, or if it moves slower than 2.5
            // while below height 15, which also covers a slow car with no wheel touching.
            bool grounded = false;
            WheelCollider[] colliders = m_Car.m_WheelColliders;
            foreach (WheelCollider collider in colliders)
            {
                if (collider.isGrounded) grounded = true;
            }
            if (GetComponent<Rigidbody>().velocity.magnitude < 2.5f)
            {
                if (transform.position.y < 15f)
                {
                    grounded = true;
                }
            }
            return grounded;
        }

        private void FixedUpdate()
        {
            if (fuelSlider.value <= 0) gameOver = true;
            // Setting breakForce to 0 makes each fixed joint break under any force, and the Player
            // object is unparented.
            if(headHit||lostDriver)
            {
                gameOver = true;
                FixedJoint[] fixJoints= GetComponents<FixedJoint>();
                foreach (FixedJoint joint in fixJoints)
                {
                    joint.breakForce = 0;
                }
                GameObject.FindGameObjectWithTag("Player").transform.parent = null;
            }
            // Fuel drains by consumptionRate on every fixed step, even after game over.
            fuelSlider.value = fuelSlider.value - consumptionRate;
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            float v = CrossPlatformInputManager.GetAxis("Vertical");
            // Pitch mixes the second vertical axis with a third of the throttle axis. The torque
            // vector is (pitch, yaw from Horizontal, negated Horizontal2 roll), scaled by
            // rotationalTorque.
            float v2 = CrossPlatformInputManager.GetAxis("Vertical2") +0.33f*CrossPlatformInputManager.GetAxis("Vertical");
            float h2 = CrossPlatformInputManager.GetAxis("Horizontal");
            float h3 = CrossPlatformInputManager.GetAxis("Horizontal2");
            // VelocityChange is applied on every fixed step the button is held, so upward speed
            // keeps adding up.
            if (CrossPlatformInputManager.GetButton("Jump"))
            {
                 m_Car.GetComponent<Rigidbody>().AddForce(new Vector3(0,sus.jumpForce,0), ForceMode.VelocityChange);
            }
            m_Car.GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(v2, h2, -h3) * sus.rotationalTorque);
            // Only throttle is cut on game over; steering, jump and torque still act.
            if (gameOver)
            {
                v = 0;
            }
            m_Car.Move(h,v,v,0f);
            // Example: a car 33 units from the origin reads as 10.
            distanceFromCenter = Vector3.Distance(Vector3.zero, m_Car.transform.position)/3.3f;
            if (distanceFromCenter > furthestDistance)
            {
                StaticVariables.overall += distanceFromCenter - furthestDistance;
                furthestDistance = distanceFromCenter;
            }
            bool emitNew = false;
            if (distanceFromCenter>loadedDistance)
            {
                // If carNumber is past the end of loadParts, the write throws and the catch grows
                // the array to carNumber+1. Any skipped slots stay null and save as empty fields.
                try
                {
                    loadParts[sus.carNumber] = ""+distanceFromCenter;
                    emitNew = true;
                }
                catch (Exception)
                {
                    string[] modifyParts = new string[sus.carNumber + 1];
                    for (int i = 0; i < loadParts.Length; i++)
                    {
                        modifyParts[i] = loadParts[i];
                    }
                    modifyParts[sus.carNumber] = "" + distanceFromCenter;
                    loadParts = modifyParts;
                    emitNew = true;
                }
                loadedDistance = distanceFromCenter;
            }
            // At most one level is gained per step. Example starting from 100: level 1 sets
            // 100*1.5+50 = 200 and pays 1000 coins; level 2 sets 200*1.5+100 = 400 and pays 4000.
            if (distanceFromCenter>=levelDistance)
            {
                increaseLevel();
                loadParts[0] = level + "";
                int reward = level * level * 1000;
                coins.addCoins(reward, false);
                emitNew = true;
            }
            if (emitNew)
            {
                // Each part gets a trailing comma, as in "2,350.5,", so splitting it on load
                // yields an extra empty last element.
                string save = "";
                foreach (string part in loadParts)
                {
                    save = save + part + ",";
                }
                PlayerPrefs.SetString("level" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex, save);
            }
            
            if (isGrounded())
            {
                // Landing resets the airtime rewards, but deltas is not cleared, so partial
                // rotation carries into the next jump.
                airtime = 0;
                rewardedAirtime =0;
                justLeftGround = false;
            }
            else
            {
                // On the first airborne step, the rotation and forward direction are captured as
                // the baseline.
                if (!justLeftGround)
                {
                    justLeftGround = true;
                    lastRot[0] = transform.localEulerAngles.x;
                    lastRot[1] = transform.localEulerAngles.y;
                    lastRot[2] = transform.localEulerAngles.z;
                    front = transform.forward;
                }
                airtime+=Time.fixedDeltaTime;
                // A reward fires at each further half second in the air: after 0.5 s it pays 500,
                // after 1.0 s 1000, and from the tenth reward on 5000 each.
                if(airtime>(rewardedAirtime+1)*tillAirtimeReward)
                {
                    rewardedAirtime++;
                    int reward = 500 * (rewardedAirtime<10?rewardedAirtime:10);
                    coins.addCoins(reward, false);
                }
                float[] currentRots = new float[3];

                // Pitch change is the unsigned angle between forward vectors, from 0 to 180, so
                // deltas[0] only grows. Yaw and roll use signed Euler differences.
                float xChange = Vector3.Angle(front, transform.forward);
                float yChange = transform.localEulerAngles.y - lastRot[1];
                float zChange = transform.localEulerAngles.z - lastRot[2];
                currentRots[0] = xChange;
                currentRots[1] = yChange;
                currentRots[2] = zChange;
                for (int i = 0; i < 3; i++)
                {
                    // This wraps a jump across 0/360 the short way: yaw going from 350 to 10 gives
                    // -340, which is corrected to +20.
                    if (Mathf.Abs(currentRots[i]) >= 180)
                    {
                        if (currentRots[i] < 0)
                        {
                            currentRots[i] += 360;
                        }
                        else
                        {
                            currentRots[i] -= 360;
                        }
                    }
                    deltas[i] += currentRots[i];
                }
                if (Math.Abs(deltas[0]) >= 360)
                {
                    tricks.executeTrick("Flip");
                    // The remainder is kept, so rotation past 360 counts toward the next trick.
                    deltas[0] = deltas[0] % 360;
                }
                if (Math.Abs(deltas[1]) >= 360)
                {
                    tricks.executeTrick("Spin");
                    deltas[1] = deltas[1] % 360;
                }
                if (Math.Abs(deltas[2]) >= 360)
                {
                    tricks.executeTrick("Roll");
                    deltas[2] = deltas[2] % 360;
                }
                lastRot[0] = transform.localEulerAngles.x;
                lastRot[1] = transform.localEulerAngles.y;
                lastRot[2] = transform.localEulerAngles.z;

                front = transform.forward;
            }
            distance.text = (int)distanceFromCenter+ "m / "+ (int)levelDistance + "m";
            compass.GetComponent<RectTransform>().eulerAngles = new Vector3(0,0,m_Car.GetComponent<Transform>().eulerAngles.y);
        }
        public void increaseLevel()
        {
            level++;
            levelDistance *= 1.5f;
            levelDistance += levelDistanceAddon * level;
        }
    }
}
