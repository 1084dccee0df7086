/*
 * Drives one tennis player, either the human player or the AI opponent selected by the AI flag, on
 * top of a motion controller that runs the animations. Each frame Update reads mouse or touch
 * input into an accumulated aim gesture, picks and speeds up a forehand or backhand animation so
 * that it lines up with the ball's arrival, and blends look-at and right-hand IK toward the ball.
 * BallHit and BallServe turn the gesture, or random and tutorial targets for the AI, into a ball
 * target. They then hand play to the other player by setting its canPlay and playerState and its
 * active court rect. ReceiveBall and SetPlayerTarget move the player to where the ball will cross
 * its receiving line. Both players share the one gameController and its ball, and each writes the
 * other's state fields directly.
 */
using UnityEngine;
using com.ootii.Actors;
using com.ootii.Actors.AnimationControllers;


public class Player : MonoBehaviour{

	[HideInInspector]
	public GameController gameController;
	/// <summary>
	/// Point near the racket that is compared with the ball position, both for IK weighting and for
	/// deciding whether a hit is in reach.
	/// </summary>
	public Transform hitPoint;
	public Transform attachPoint;
	/// <summary>
	/// Ground marker placed on the chosen landing point before each SetTarget call; Start looks it
	/// up by a different path for the AI and for the human player.
	/// </summary>
	private Transform ballTarget;
	private Transform playerShadow;
	private Transform playerHips;
	public Transform tIK;
	public Racket racket;

	/// <summary>
	/// Each entry is an animation ID, the time in seconds from animation start to contact, and the
	/// motion layer it plays on. GetPossibleAnimationID scans the entries in order and takes the
	/// first that fits, so earlier entries win.
	/// </summary>
	private ShotAnim[] forehands = new ShotAnim[]{new ShotAnim(88500, 2.08f, 0), new ShotAnim(88501, 0.77f, 0), new ShotAnim(88501, 0.77f, 1)};
	private ShotAnim[] backhands = new ShotAnim[]{new ShotAnim(88600, 2.466f, 0), new ShotAnim(88601, 1.5f, 0), new ShotAnim(88602, 1.1f, 0), new ShotAnim(88602, 1.1f, 1)};

	[HideInInspector]
	public MotionController mMotionController;
	/// <summary>
	/// The same motion type is fetched on layer 0 and on layer 1; its SELECTED_PHASE chooses which
	/// animation plays. On layer 1 it also records whether the backhand or forehand table applies.
	/// </summary>
	private Punch tennisShotsBaseLayer;
	private Punch tennisShots;

	private WalkRunStrafe_v2 walkRunStrafe;
	private WalkRunPivot_v2 walkRunPivot;

	public LayerMask groundMask;
	[HideInInspector]
	public FieldPos fieldPos;
	[HideInInspector]
	public bool inputEnabled = true;
	[HideInInspector]
	public bool canPlay;
	public bool AI;
	private float ikWeight;

	public float m_LookWeight = 0.1f;
	public float m_BodyWeight = 0.7f;
	public float m_HeadWeight = 0.2f;
	public float m_EyesWeight = 1f;
	public float m_ClampWeight = 1f;
	private Vector3 m_LookTarget = Vector3.zero;

	private float playerAccuracy;
	private float playerPower;
	private float playerEndurance;
	private float playerSpeed;

	/// <summary>
	/// Distance to the move target above which the pivoting locomotion motion is given priority
	/// over the strafing one.
	/// </summary>
	private float runDistance = 2.5f;
	/// <summary>
	/// Ball to hitPoint distance within which UpdateShot and BallHit accept contact.
	/// </summary>
	private float ballDistanceHit = 1f;
	/// <summary>
	/// Z lines this player moves to when receiving: at the net, at the baseline, or at the service
	/// line for drop shots. Start assigns different values for the AI and for the human player.
	/// </summary>
	private float netReceiveZ;
	private float baseLineReceiveZ;
	private float serveLineReceiveZ;
	private float defaultShotHeight = 1.9f;
	private float shotBoost = 1f;

	private float serveBoost = 1f;
	private float servePower;

	/// <summary>
	/// playerState values; both players use the same set, and one player's BallHit or BallServe
	/// sets both players' states.
	/// </summary>
	public const int STATE_GO_SERVE = 0;
	public const int STATE_WAIT_FOR_SERVE_INPUT = 1;
	public const int STATE_IDLE = 2;
	public const int STATE_WAITING_FOR_RETURN = 3;
	public const int STATE_RECEIVING_RETURN = 4;
	public const int STATE_RECEIVING_SERVE = 5;
	public const int STATE_SERVING = 6;
	public const int STATE_GO_TOSS = 7;

	[HideInInspector]
	public int playerState;

	/// <summary>
	/// Court area this player's shots and serves are aimed into. The opponent overwrites it after
	/// each exchange, and CalculateServingAngles sets it to a service box.
	/// </summary>
	[HideInInspector]
	public Rect activeRect;
	private float ikTimeToShot;
	private float ikTime;
	private bool updateIK;
	/// <summary>
	/// Predicted seconds until the ball reaches playerTarget, recomputed while a shot animation can
	/// still start.
	/// </summary>
	private float timeToShot;
	private float runSpeed = 0.8f;
	/// <summary>
	/// Motion layer of the last chosen shot animation, 0 or 1, read by UpdateShotAnimationStart to
	/// decide which Punch motion to activate.
	/// </summary>
	private int animationLayer;
	/// <summary>
	/// Accumulated drag of the current touch in pixels, positive right and up; reset by
	/// ResetGesture after every hit and serve.
	/// </summary>
	private float aimX;
	private float aimY;
	private float animHitDuration = 1f;
	private bool isInput;
	/// <summary>
	/// Normalized gesture cached while the finger is down, so the serve start and serve aim can
	/// still read it after release.
	/// </summary>
	private Vector2 lastGesture;
	/// <summary>
	/// Current and previous screen positions of the touch; (-1,-1) means no touch this frame.
	/// </summary>
	private Vector2 touchPos;
	private Vector2 lastTouchPos;
	/// <summary>
	/// World position the player was last sent to; the ball's time to this point decides shot
	/// timing.
	/// </summary>
	private Vector3 playerTarget;
	public bool afterAnimTarget;
	/// <summary>
	/// Sideways and forward offsets used by ReceiveBall; the side offset keeps the racket side, not
	/// the body, on the ball's path.
	/// </summary>
	private float playerSideOffset = 0.7f;
	private float playerFrontOffset = 4f;

	/// <summary>
	/// Look-at weight passed to the Animator. UpdateFocus eases it from startFocusWeigh to
	/// targetFocusWeigh, using focusWeighAnim as a 0 to 1 progress value.
	/// </summary>
	[HideInInspector]
	public float focusWeigh;
	private float targetFocusWeigh;
	private float startFocusWeigh;
	private float focusWeighAnim;
	private Transform focusTarget;

	private float minServeAngle;
	private float maxServeAngle;

    /// <summary>
    /// Set and cleared from outside through EnableShotPossible and DisableShotPossible; while true
    /// UpdateShot checks for ball contact every frame.
    /// </summary>
    private bool shotPossible;

    /// <summary>
    /// Unity IK callback. The human player looks at focusTarget. While receiving or waiting, the
    /// right hand is pulled toward the ball's height, with a weight that grows as the ball nears
    /// hitPoint.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        if (!AI && focusTarget != null)
        {
            mMotionController.Animator.SetLookAtWeight(focusWeigh, m_BodyWeight, m_HeadWeight, m_EyesWeight, m_ClampWeight);    
            mMotionController.Animator.SetLookAtPosition(focusTarget.position);
        }

        if (playerState == STATE_WAITING_FOR_RETURN || playerState == STATE_RECEIVING_SERVE || playerState == STATE_RECEIVING_RETURN)
        {
            if (updateIK)
            {
                float distance = Vector3.Distance(hitPoint.position, gameController.ball.transform.position);
                if (Mathf.Abs(distance) < 2f)
                {
                    // Linear falloff over 2 units, capped at 0.8: a distance of 1 gives (1 - 0.5)
                    // * 0.8 = 0.4, and a distance of 0 gives 0.8.
                    ikWeight = (1f - Mathf.Abs(distance) / 2f) * 0.8f;
                }
                else
                {
                    ikWeight = 0f;
                }
                Vector3 pos = mMotionController.Animator.GetIKPosition(AvatarIKGoal.RightHand);
                // Only the height of the hand's own IK position changes, capped at 1.2 units, so
                // for balls above that height the hand stays at 1.2 instead of reaching up.
                float fH = 1.2f;
                if (gameController.ball.transform.position.y > fH)
                {
                    pos.y = fH;
                }
                else
                {
                    pos.y = gameController.ball.transform.position.y;
                }
                mMotionController.Animator.SetIKPosition(AvatarIKGoal.RightHand, pos);
                mMotionController.Animator.SetIKPositionWeight(AvatarIKGoal.RightHand, ikWeight);
            }
        }
        
    }

    /// <summary>
    /// Caches components and derives the power and speed multipliers: from the saved player and
    /// racket stats for the human player, or from the difficulty setting for the AI.
    /// </summary>
    void Awake(){
		mMotionController = gameObject.GetComponent<MotionController>();
		playerShadow = transform.Find("shadow");
		playerHips = transform.Find("Armature/Hips");

		if (!AI) {
            // Only children whose name contains "lod" get the shared texture, so each LOD mesh of
            // the human model is reskinned.
            foreach (Transform child in transform)
            {
                if (child.name.ToLower().Contains("lod"))
                {
                    Material mat = child.gameObject.GetComponent<Renderer>().material;
                    mat.SetTexture("_MainTex", CommonScript.i.texture2d);
                }
            }
            // Stat 1 plus one sixth of racket stat 1, scaled by 0.035. For a stat of 10 and a
            // racket stat of 6 this gives 11 * 0.035 = 0.385, so serveBoost is 1.1925 and
            // shotBoost is 1.385.
            playerPower = (CommonScript.i.player.stats[1] + (CommonScript.i.GetRacketStat(1)/6f)) * 0.035f;
			serveBoost = 1f + (playerPower * 0.5f);
			shotBoost = 1f + playerPower;
			// Same pattern for stat 3 with a 0.024 scale on top of a base of 0.8. runSpeed is
			// later passed to the Animator as RunSpeedMultiplier.
			runSpeed = 0.8f + ((CommonScript.i.player.stats[3] + (CommonScript.i.GetRacketStat(3)/6f)) * 0.024f);
		} else {
			// Difficulty values other than 0, 1 or 2 leave the field defaults in place: shotBoost,
			// serveBoost and runSpeed stay at their initializers and playerPower stays 0.
			if (CommonScript.i.difficulty == 0) {
				playerPower = 0.7f;
				serveBoost = 0.7f;
				shotBoost = 0.7f;
				runSpeed = 0.8f;
			} else if (CommonScript.i.difficulty == 1) {
				playerPower = 1f;
				serveBoost = 1f;
				shotBoost = 1f;
				runSpeed = 1f;
			} else if (CommonScript.i.difficulty == 2) {
				playerPower = 1.2f;
				serveBoost = 1.2f;
				shotBoost = 1.2f;
				runSpeed = 1.2f;
			}
		}
    }

	/// <summary>
	/// Looks up the motions Update and GetPossibleAnimationID depend on. These lookups must finish
	/// before the first Update, which reads their priorities and SELECTED_PHASE.
	/// </summary>
	void Start(){
		walkRunStrafe = mMotionController.GetMotion(0, "WalkRunStrafe_v2", false) as WalkRunStrafe_v2;
		walkRunPivot = mMotionController.GetMotion(0, "WalkRunPivot_v2", false) as WalkRunPivot_v2;
		
		tennisShotsBaseLayer = mMotionController.GetMotion(0, "Punch", false) as Punch;
		tennisShots = mMotionController.GetMotion(1, "Punch", false) as Punch;
		
		// Starts on the backhand table so GetPossibleAnimationID has a valid selector before the
		// first ReceiveBall.
		tennisShots.SELECTED_PHASE = 88600;

		// Gives both Punch motions a back reference to this player.
		tennisShotsBaseLayer.player = this;
        tennisShots.player = this;

		if (AI) {
			ballTarget = transform.parent.Find("court/enemyTarget");
			baseLineReceiveZ = gameController.baseReceiveLineZ2;
			netReceiveZ = 1f;
			// Each side aims its look-at at the other player with weight 0.9.
			SetFocusWeight(0.9f, gameController.player.transform);
			serveLineReceiveZ = gameController.courtRect[GameController.RECT_PLAYER_SERVE_LEFT].height;
			mMotionController._Animator.SetFloat("RunSpeedMultiplier", runSpeed);
		} else {
			ballTarget = transform.parent.Find("court/ballTarget");
			baseLineReceiveZ = gameController.baseReceiveLineZ1;
			netReceiveZ = -2f;
			SetFocusWeight(0.9f, gameController.playerAI.transform);
			serveLineReceiveZ = gameController.courtRect[GameController.RECT_AI_SERVE_LEFT].y;
			mMotionController._Animator.SetFloat("RunSpeedMultiplier", runSpeed);
		}
	}

	/// <summary>
	/// Order matters: the shot start is checked before input is sampled, and UpdateInput must run
	/// before UpdatePlayerControl so the gesture uses this frame's touch against the previous one.
	/// </summary>
	void Update(){
		UpdateShotAnimationStart();
		UpdateInput();
		UpdatePlayerControl();
		UpdateFocus();
		UpdateShadow();
		UpdateShot();

		// Tutorial steps that pause play until the player repeats a swipe: step 6 wants a straight
		// upward swipe, and steps 10 and 15 a straight downward one. The gesture is in screen
		// fractions, so 0.4 is 40% of the screen height.
		if (!AI && playerState == STATE_RECEIVING_RETURN && gameController.tutorialActive && gameController.tutorial.step == 6) {
			if (Mathf.Abs(GetInputGesture().x) < 0.1f) {
				if (GetInputGesture().y > 0.4f) {
					gameController.paused = false;
					gameController.SetTimeScale(1f, 0.3f);
					gameController.tutorial.NextStep();
					gameController.tutorial.gameObject.SetActive(false);
				}
			}
		}
		if (!AI && playerState == STATE_RECEIVING_RETURN && gameController.tutorialActive && gameController.tutorial.step == 10) {
			if (Mathf.Abs(GetInputGesture().x) < 0.1f) {
				if (GetInputGesture().y < -0.4f) {
					gameController.paused = false;
					gameController.SetTimeScale(1f, 0.3f);
					gameController.tutorial.NextStep();
					gameController.tutorial.gameObject.SetActive(false);
				}
			}
		}
		if (!AI && playerState == STATE_RECEIVING_RETURN && gameController.tutorialActive && gameController.tutorial.step == 15) {
			if (Mathf.Abs(GetInputGesture().x) < 0.1f) {
				if (GetInputGesture().y < -0.4f) {
					gameController.paused = false;
					gameController.SetTimeScale(1f, 0.3f);
					gameController.tutorial.NextStep();
					gameController.tutorial.gameObject.SetActive(false);
				}
			}
		}
		// Step 18 wants a swipe up and to the left.
		if (!AI && playerState == STATE_RECEIVING_RETURN && gameController.tutorialActive && gameController.tutorial.step == 18) {
			if (GetInputGesture().x < -0.2f) {
				if (GetInputGesture().y > 0.4f) {
					gameController.paused = false;
					gameController.SetTimeScale(1f, 0.3f);
					gameController.tutorial.NextStep();
					gameController.tutorial.gameObject.SetActive(false);
				}
			}
		}

		// While moving, the pivoting motion is used for runs longer than runDistance and strafing
		// for short repositioning. Priorities are swapped only when they are the wrong way round.
		// The swap to pivot is skipped while going to toss.
		if (mMotionController.IsTargetMovementSet) {
			float distanceToTarget = Vector3.Distance(transform.position, mMotionController.TargetPosition);
			if (distanceToTarget > runDistance) {
				if (walkRunPivot._Priority < walkRunStrafe._Priority && playerState != STATE_GO_TOSS) {
					walkRunPivot._Priority = 10f;
					walkRunStrafe._Priority = 5f;
				}
			} else {
				if (walkRunPivot._Priority > walkRunStrafe._Priority) {
					walkRunPivot._Priority = 5f;
					walkRunStrafe._Priority = 10f;
				}
			}
		} else {
			// No move target is set, so the player has arrived. The branches below advance the
			// serve sequence; the empty STATE_GO_TOSS branch keeps that state from falling
			// through.
			if (playerState == STATE_GO_TOSS) {
			} else if (playerState == STATE_GO_SERVE) {
				Debug.Log("playerUpdate");
				ResetGesture();
				// -1 marks that no serve power has been sampled yet; the STATE_SERVING branch
				// fills it on the first frame with input.
				servePower = -1f;
				tennisShotsBaseLayer.SELECTED_PHASE = 88700;
				mMotionController.ActivateMotion(tennisShotsBaseLayer);
				playerState = STATE_WAIT_FOR_SERVE_INPUT;
				// Also assigns activeRect to the correct service box before the serve is aimed.
				CalculateServingAngles();
				gameController.player.mMotionController.ClearTargetRotation();
				gameController.playerAI.mMotionController.ClearTargetRotation();
				gameController.SetCrowdVolume(0.1f);
				if (gameController.tutorialActive && gameController.tutorial.step == 0) gameController.tutorial.gameObject.SetActive(true);
			} else if (AI && playerState == STATE_WAIT_FOR_SERVE_INPUT && gameController.servingPlayer == GameController.AI && !gameController.player.mMotionController.IsTargetMovementSet) {
				CalculateServingAngles();
				tennisShotsBaseLayer.SELECTED_PHASE = 88710;
				mMotionController.ActivateMotion(tennisShotsBaseLayer);
			} else if (!AI && playerState == STATE_WAIT_FOR_SERVE_INPUT) {
				tennisShotsBaseLayer._Priority = 20f;
				// The human player starts the serve with an upward gesture of over a quarter of
				// the screen height. Outside training, the AI must have finished moving first.
				if (lastGesture.y > 0.25f) {
					if (!gameController.playerAI.mMotionController.IsTargetMovementSet || CommonScript.i.training) {
						tennisShotsBaseLayer.SELECTED_PHASE = 88710;
						mMotionController.ActivateMotion(tennisShotsBaseLayer);
						if (gameController.tutorialActive && gameController.tutorial.step == 0) { gameController.tutorial.gameObject.SetActive(false); inputEnabled = false;}
					}
				}
			} else if (!AI && playerState == STATE_SERVING && servePower == -1f && isInput) {
				// Samples serve power once, on the first input during the serve, from the ball's
				// vertical speed: a vertical velocity of 0 gives 1, and faster vertical motion
				// relative to throwSpeed gives less.
				servePower = 1f - (Mathf.Abs(gameController.ball.velocityVector.y) / gameController.ball.throwSpeed);
			} else if (!AI && playerState == STATE_SERVING && servePower != -1f && gameController.tutorial.step == 1) {
				if (GetInputGesture().x < -0.2f) {
					if (GetInputGesture().y > 0.4f) {
						gameController.paused = false;
						gameController.SetTimeScale(1f, 1f);
						gameController.tutorial.NextStep();
						gameController.tutorial.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the shot animation GetPossibleAnimationID picked and time-scales it so that contact
	/// lands when the ball arrives. Clearing canPlay makes this fire once per incoming ball.
	/// </summary>
	void UpdateShotAnimationStart() {
		int iD	= GetPossibleAnimationID(tennisShots.SELECTED_PHASE);
		
		if (iD >= 0) {
            // A negative ratio means timeToShot is negative, so the ball's arrival time is in the
            // past; nothing is started and canPlay stays set.
            if (animHitDuration / timeToShot < 0f) { Debug.LogWarning("ANIM BUG PREVENTED") ; return; } 

			canPlay				= false;
			ikTimeToShot = timeToShot;

			// Ratio of the clip's contact time to the real time left: a 2.466 s backhand with 1 s
			// to go plays at 2.466x speed. Ratios above 30 skip the animation but still arm the IK
			// below.
			float fSpeedMul = animHitDuration / timeToShot;
            if (fSpeedMul <= 30f)
            {
                if (gameController.ball.ballType == BallType.SERVE)
                {
                    fSpeedMul *= 1.1f;
                }
                
                mMotionController._Animator.SetFloat("ShotSpeedMultiplier", fSpeedMul);

                if (animationLayer == 0)
                {
                    tennisShotsBaseLayer.SELECTED_PHASE = iD;
                    mMotionController.ActivateMotion(tennisShotsBaseLayer);

                    // The base-layer shot also repositions the feet, so a step sound plays,
                    // quieter for the AI. A short clip is used when the ball is under a second
                    // away, otherwise one of clips 1 or 2.
                    float stepVol = AI ? 0.001f : 0.005f;
                    float stepPitch = UnityEngine.Random.Range(1f, 1.5f);
                    AudioClip stepClip = timeToShot < 1f ? gameController.sndSteps[0] : gameController.sndSteps[Random.Range(1, 3)];

                    CommonScript.i.playSound(stepClip, stepPitch, stepVol);
                }
                else if (animationLayer == 1)
                {
                    tennisShots.SELECTED_PHASE = iD;
                    mMotionController.ActivateMotion(tennisShots);
                }
            }

			ikTime		= 0f;
			updateIK	= true;
		} 
	}

	/// <summary>
	/// Returns the animation ID to start, or -1 when no shot should start. The human player needs a
	/// non-zero aim, and each player only plays against the other side's shot. It also sets
	/// timeToShot, animHitDuration and animationLayer as side effects.
	/// </summary>
	int GetPossibleAnimationID(int _shotType) {
		if (!canPlay) return -1;

		if (gameController.ball.playerShot == true && !AI) return -1;
		if (gameController.ball.playerShot == false && AI) return -1;
		if (gameController.ball.playerShot == false && !AI && aimX == 0f && aimY == 0f) return -1;

		// Time for the ball to travel to where this player was sent, not to the player's current
		// position.
		timeToShot = gameController.ball.TimeToDistance(gameController.ball.DistanceToPoint(playerTarget));
		
		if (tennisShots.SELECTED_PHASE == 88600) {
			for (int i = 0; i < backhands.Length; i++) {
				if (backhands[i].layer == 0) {
					// Layer 0 entries play a full-body shot, so they are allowed only when
					// standing still and when the time left is between 30% and 100% of the clip's
					// contact time. For a backhand with 1 s left and the player standing still,
					// the 2.466 entry matches, since 1 lies in (0.74, 2.466].
					if (!mMotionController.IsTargetMovementSet && timeToShot <= backhands[i].duration && timeToShot > backhands[i].duration * 0.3f) {
						animHitDuration = backhands[i].duration;
						animationLayer = 0;
						return backhands[i].animID;
					}
				} else if (backhands[i].layer == 1) {
					// Layer 1 entries only need the ball to arrive within 75% of the contact time,
					// so they can play while running. For a moving player with 1 s left, the 1.1
					// backhand on layer 1 fails, because 1 > 0.825.
					if (timeToShot <= backhands[i].duration * 0.75f) {
						animHitDuration = backhands[i].duration;
						animationLayer = 1;
						return backhands[i].animID;
					}
				}
			}

			return -1;
		} else if (tennisShots.SELECTED_PHASE == 88500) {
			for (int i = 0; i < forehands.Length; i++) {
                if (forehands[i].layer == 0) {
					if (!mMotionController.IsTargetMovementSet && timeToShot <= forehands[i].duration && timeToShot > forehands[i].duration * 0.3f) {
						animHitDuration = forehands[i].duration;
						animationLayer = 0;
						return forehands[i].animID;
					}
				} else if (forehands[i].layer == 1) {
					if (timeToShot <= forehands[i].duration * 0.75f) {
						animHitDuration = forehands[i].duration;
						animationLayer = 1;
						return forehands[i].animID;
					}
				}
			}

			return -1;
		}

		return -1;
	}

	/// <summary>
	/// Hits the ball automatically on the first frame of the shot window in which it is within
	/// ballDistanceHit of hitPoint; the window is then closed so only one hit is made.
	/// </summary>
	void UpdateShot() {
        if (!shotPossible) return;
        
        if (Vector3.Distance(hitPoint.position, gameController.ball.transform.position) < ballDistanceHit){
            BallHit(1);
            shotPossible = false;
        }
    }

	void LateUpdate(){

	}

	/// <summary>
	/// Keeps the shadow under the hips horizontally while leaving its own height unchanged.
	/// </summary>
	void UpdateShadow() {
		playerShadow.position = new Vector3(playerHips.position.x, playerShadow.position.y, playerHips.position.z);
	}

	/// <summary>
	/// Eases focusWeigh over about one second of frame time after each SetFocusWeight call.
	/// </summary>
	void UpdateFocus() {
		if (focusWeighAnim < 1f) {
			focusWeighAnim += Time.deltaTime;
			focusWeigh = Mathf.SmoothStep(startFocusWeigh, targetFocusWeigh, focusWeighAnim);
		}
	}

	/// <summary>
	/// Turns touch movement into the aim gesture. On the first frame of a press the gesture is
	/// reset, and later frames add the pixel delta to aimX and aimY.
	/// </summary>
	void UpdatePlayerControl() {
		if (AI) return;

		if (touchPos.x >= 0f) {
			isInput = true;
			if (lastTouchPos.x < 0f) {
				ResetGesture();
			} else {
				aimX	+= touchPos.x - lastTouchPos.x;
				aimY	+= touchPos.y - lastTouchPos.y;
				lastGesture	= GetInputGesture();
			}
			if (gameController.playerAI.playerState == STATE_GO_SERVE || gameController.playerAI.playerState == STATE_WAIT_FOR_SERVE_INPUT) {
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(gameController.activeCamera.ScreenPointToRay(touchPos), out hit, 100f, groundMask)) {
					Transform t = hit.transform;
				}
			}
		} else {
			isInput = false;
		}
	}

	/// <summary>
	/// Clears the aim so GetInputGesture returns zero until new input arrives. A zero aim also
	/// blocks the human player's shot animations in GetPossibleAnimationID.
	/// </summary>
	public void ResetGesture() {
		lastGesture = Vector2.zero;
		aimX = 0f;
		aimY = 0f;
	}

	/// <summary>
	/// Gesture as a fraction of the screen size. For example, a 500 px upward drag on a 2000 px
	/// tall screen gives y = 0.25, which is just under the serve start threshold.
	/// </summary>
	public Vector2 GetInputGesture() {
		if (aimX == 0f && aimY == 0f) { return Vector2.zero; }
		return new Vector2(aimX / Screen.width, aimY / Screen.height);
	}

	/// <summary>
	/// Samples mouse or first touch into touchPos, using (-1,-1) when nothing is pressed. The Q key
	/// toggles which locomotion motion has priority.
	/// </summary>
	void UpdateInput() {
		if (!inputEnabled) return;
		if (AI) return;

		if (Input.GetKeyDown(KeyCode.Q)) {
			if (walkRunPivot._Priority < walkRunStrafe._Priority) {
				walkRunPivot._Priority = 10f;
				walkRunStrafe._Priority = 5f;
			} else {
				walkRunPivot._Priority = 5f;
				walkRunStrafe._Priority = 10f;
			}
		}

		// The previous frame's position is stored first so UpdatePlayerControl can take the delta.
		lastTouchPos = touchPos;
		if (Input.GetMouseButton(0)) {
			touchPos = Input.mousePosition;
		} else if (Input.touchCount > 0) {
			touchPos = Input.touches[0].position;
		} else {
			touchPos = -Vector2.one;
		}
	}

	/// <summary>
	/// Handles contact with the ball. It chooses a target and shot type, then passes play to the
	/// opponent by setting its canPlay and both players' states. The hit sound and IK reset happen
	/// even when the early checks below reject the hit.
	/// </summary>
	public void BallHit(int shotID) {
		CommonScript.i.playSound(gameController.ballHit[UnityEngine.Random.Range(0, gameController.ballHit.Length)]);
		updateIK		= false;
		ikWeight		= 0f;
			
		if (!gameController.ball.simulateBall || gameController.gameInterrupted) return;
		if (Vector3.Distance(hitPoint.position, gameController.ball.transform.position) > ballDistanceHit) return;
		
		BallType ballType	= BallType.FOREHAND;
		
		if (!AI) {
			if (gameController.ball.ballType == BallType.DROP_SHOT) {
				fieldPos = FieldPos.NET;
			}

			// Clamps the aim to half the screen in each direction, so the normalized aim aimX * 2
			// / Screen.width stays within -1 to 1.
			if (aimX < -Screen.width / 2f) aimX = -Screen.width / 2f;
			if (aimX > Screen.width / 2f) aimX = Screen.width / 2f;
			if (aimY < -Screen.height / 2f) aimY = -Screen.height / 2f;
			if (aimY > Screen.height / 2f) aimY = Screen.height / 2f;

			// A downward drag of a quarter screen height or more turns the shot into a drop shot.
			if (aimY <= -Screen.height / 4f) {
				ballType = BallType.DROP_SHOT;
			}

			Rect rect = activeRect;
			if (CommonScript.i.training) rect = gameController.courtRect[GameController.RECT_PLAYER];

			// X is the ball's x plus the normalized aim times half the rect width. For a 1000 px
			// screen and aimX = 250, that is 0.5 * rect.width * 0.5 to the side. Z is the rect
			// centre plus a random 0 to 25% of the height plus the vertical aim times 25% of the
			// height.
			ballTarget.position = new Vector3(gameController.ball.transform.position.x + (aimX * 2 / Screen.width) * (rect.width * 0.5f), 0f, (rect.y + rect.height * 0.5f) + UnityEngine.Random.Range(0f, rect.height * 0.25f) + ((aimY * 2) / Screen.height) * (rect.height * 0.25f));
			// At the net every hit is a smash at height 1.5 with 1.5 times shotBoost.
			if (fieldPos == FieldPos.NET) {
				gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, 1.5f, BallType.SMATCH, activeRect, shotBoost * 1.5f);
			} else {
				// Tutorial steps replace the aimed target with a fixed point in the rect and a
				// higher boost; most of them also advance the tutorial.
				if (gameController.tutorialActive && gameController.tutorial.step == 7) {
					ballTarget.position = new Vector3(rect.x + 0.1f, 0f, rect.y + rect.height - 0.1f);
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight - ((aimY * 2) / Screen.height) * 0.2f, ballType, activeRect, shotBoost + 0.3f);
					gameController.tutorial.NextStep();
				} else if (gameController.tutorialActive && gameController.tutorial.step == 11) {
					ballTarget.position = new Vector3(rect.x + rect.width - 0.1f, 0f, rect.y + rect.height * 0.3f);
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight - ((aimY * 2) / Screen.height) * 0.2f, ballType, activeRect, shotBoost + 0.3f);
					gameController.tutorial.NextStep();
				} else if (gameController.tutorialActive && gameController.tutorial.step == 16) {
					ballTarget.position = new Vector3(rect.x + rect.width * 0.7f, 0f, rect.y + rect.height * 0.3f);
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight - ((aimY * 2) / Screen.height) * 0.2f, ballType, activeRect, shotBoost + 0.3f);
				} else if (gameController.tutorialActive && gameController.tutorial.step == 19) {
					ballTarget.position = new Vector3(rect.x + 0.1f, 0f, rect.y + rect.height * 0.9f);
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight, ballType, activeRect, shotBoost + 0.3f);
					gameController.tutorial.NextStep();
				} else {
					// Aiming up lowers the shot height and aiming down raises it, by up to 0.2
					// from defaultShotHeight.
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight - ((aimY * 2) / Screen.height) * 0.2f, ballType, activeRect, shotBoost);
				}
			}
			gameController.groundSelector.position = ballTarget.position;

			if (fieldPos == FieldPos.BASELINE) {
				// Vector3.back * -z is (0, 0, z), so the player returns to the middle of the
				// baseline receiving line.
				SetPlayerTarget(Vector3.back * -baseLineReceiveZ, 1f);
			}

			gameController.playerAI.canPlay = true;
			gameController.playerAI.playerState = STATE_RECEIVING_RETURN;
			gameController.player.playerState = STATE_WAITING_FOR_RETURN;
			if (!CommonScript.i.training) {
				gameController.playerAI.activeRect = gameController.courtRect[GameController.RECT_AI];	
			}
		} else {
			// The AI picks its target at random inside activeRect, apart from fixed tutorial
			// targets. It is a smash when the ball is above 1.4 at the net, otherwise a forehand,
			// with a one-in-ten random drop shot from the baseline outside tutorials and serves.
			updateIK = false;
			ikWeight = 0f;

			if (gameController.ball.ballType == BallType.DROP_SHOT) {
				fieldPos = FieldPos.NET;
			}

			if (fieldPos == FieldPos.NET) {
				if (gameController.tutorial.step == 16) {
					ballTarget.position					= new Vector3(activeRect.x + (activeRect.width * 0.5f), 0f, activeRect.y + (activeRect.height * 0.3f));
					gameController.tutorial.NextStep();
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y + 0.9f, BallType.FOREHAND, activeRect, shotBoost);
				} else if (gameController.ball.transform.position.y > 1.4f) {
					// Z is taken from a band of 15% of the rect height measured below the point
					// 15% into the rect.
					ballTarget.position					= new Vector3(activeRect.x + UnityEngine.Random.Range(0f, activeRect.width), 0f, (activeRect.y + (activeRect.height * 0.15f)) - UnityEngine.Random.Range(0f, activeRect.height * 0.15f) );
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y, BallType.SMATCH, activeRect, shotBoost);
				} else {
					ballTarget.position					= new Vector3(activeRect.x + UnityEngine.Random.Range(0f, activeRect.width), 0f, (activeRect.y + (activeRect.height * 0.15f)) - UnityEngine.Random.Range(0f, activeRect.height * 0.15f) );
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y + 0.5f, BallType.FOREHAND, activeRect, shotBoost);
				}
			} else if (fieldPos == FieldPos.BASELINE) {
				if (gameController.ball.ballType != BallType.SERVE && UnityEngine.Random.Range(0, 10) == 0 && !gameController.tutorialActive) {
					ballType = BallType.DROP_SHOT;
				}
				if (ballType == BallType.FOREHAND) {
					if (gameController.tutorialActive && (gameController.tutorial.step == 4 || gameController.tutorial.step == 8 || gameController.tutorial.step == 11 || gameController.tutorial.step == 13)) {
						if (gameController.tutorial.step == 4) {
							ballTarget.position					= new Vector3(activeRect.x + activeRect.width * 0.15f, 0f, activeRect.y + (activeRect.height * 0.2f));
						} else if (gameController.tutorial.step == 8) {
							ballTarget.position					= new Vector3(activeRect.x + activeRect.width * 0.85f, 0f, activeRect.y + (activeRect.height * 0.2f) );
						} else if (gameController.tutorial.step == 13) {
							ballTarget.position					= new Vector3(activeRect.x + activeRect.width * 0.5f, 0f, activeRect.y + (activeRect.height * 0.2f) );
						}
						
						gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight, ballType, activeRect, shotBoost - 0.2f);
						
						gameController.tutorial.NextStep();
					} else {
						ballTarget.position					= new Vector3(activeRect.x + UnityEngine.Random.Range(0f, activeRect.width), 0f, (activeRect.y + (activeRect.height * 0.15f)) - UnityEngine.Random.Range(0f, activeRect.height * 0.15f) );
						gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight, ballType, activeRect, shotBoost);
					}
				} else if (ballType == BallType.DROP_SHOT) {
					// Drop shots land at 65% of the rect height from rect.y, at a random x.
					ballTarget.position					= new Vector3(activeRect.x + UnityEngine.Random.Range(0f, activeRect.width), 0f, activeRect.y + activeRect.height - activeRect.height * 0.35f);
					gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, defaultShotHeight, ballType, activeRect, shotBoost);
				}
			}
			
			gameController.groundSelector.position			= ballTarget.position;
			gameController.player.canPlay					= true;
			gameController.playerAI.playerState = STATE_WAITING_FOR_RETURN;
			gameController.player.playerState = STATE_RECEIVING_RETURN;
			if (!CommonScript.i.training) {
				gameController.player.activeRect = gameController.courtRect[GameController.RECT_PLAYER];	
			}
		}

        // Clears the trail and recomputes the flight right after SetTarget, then clears the
        // gesture so the next shot needs fresh input.
        gameController.ball.ResetTrail();
        gameController.ball.UpdateBall();
        ResetGesture();
	}

	/// <summary>
	/// Launches the serve at the end of the serve animation. The human player's target comes from
	/// the gesture and servePower, or is fixed on tutorial steps; the AI aims at random into the
	/// first quarter of its rect. Afterwards the receiver is armed and this player walks back to
	/// the baseline.
	/// </summary>
	public void BallServe() {
		CommonScript.i.playSound(gameController.ballHit[UnityEngine.Random.Range(0, gameController.ballHit.Length)]);
		CommonScript.i.playSound(gameController.sndSteps[0], UnityEngine.Random.Range(1f, 1.3f), AI ? 0.01f : 0.03f);

		if (!AI) {
			Rect rect = activeRect;
			// In training activeRect is not changed by CalculateServingAngles, so the service box
			// is chosen here from the serving side.
			if (CommonScript.i.training) rect = gameController.courtRect[gameController.servingSide == GameController.LEFT ? GameController.RECT_PLAYER_SERVE_LEFT : GameController.RECT_PLAYER_SERVE_RIGHT];
			if (gameController.tutorialActive && gameController.tutorial.step == 2) {
				ballTarget.position					= new Vector3(rect.x + 0.1f, 0f, rect.y + rect.height - 0.1f);
				gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y, BallType.SERVE, activeRect, serveBoost + 0.2f);
				gameController.tutorial.NextStep();
			} else if (gameController.tutorialActive && gameController.tutorial.step == 3) {
				ballTarget.position					= new Vector3(rect.x + rect.width * 0.3f, 0f, rect.y + rect.height * 0.9f);
				gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y, BallType.SERVE, activeRect, serveBoost - 0.2f);
				gameController.tutorial.NextStep();
			} else if (gameController.tutorialActive && gameController.tutorial.step == 12) {
				ballTarget.position					= new Vector3(rect.x + rect.width * 0.3f, 0f, rect.y + rect.height * 0.9f);
				gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y, BallType.SERVE, activeRect, serveBoost - 0.2f);
				gameController.tutorial.NextStep();
			} else {
				// The sideways gesture is doubled and scaled by half the box width. servePower
				// moves z from the box centre (power 0) to the far edge (power 1).
				ballTarget.position = new Vector3((rect.x + rect.width * 0.5f) + (rect.width * 0.5f) * (lastGesture.x * 2), 0f, (rect.y + rect.height * 0.5f) + (rect.height * 0.5f) * servePower);
				gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y, BallType.SERVE, activeRect, serveBoost);
			}
			gameController.groundSelector.position			= ballTarget.position;
			SetPlayerTarget(Vector3.back * -baseLineReceiveZ, 1f);
			gameController.playerAI.canPlay = true;
			gameController.playerAI.playerState = STATE_RECEIVING_SERVE;
			gameController.player.playerState = STATE_WAITING_FOR_RETURN;
			if (!CommonScript.i.training) {
				gameController.playerAI.activeRect = gameController.courtRect[GameController.RECT_AI];	
			}
			gameController.sprBallGlow.gameObject.SetActive(false);
			gameController.sprBallGlow.color = new Color(0f, 1f, 0f, 0f);
			// Restores normal time scale, undoing the slow-down BallThrow applied for the human
			// player.
			gameController.SetTimeScale(1f, 0.1f);
		} else {
			ballTarget.position					= new Vector3((activeRect.x + UnityEngine.Random.Range(0f, activeRect.width)), 0f, (activeRect.y + UnityEngine.Random.Range(0f, activeRect.height * 0.25f)));
			gameController.ball.SetTarget(gameController.ball.transform.position, ballTarget.position, gameController.ball.transform.position.y, BallType.SERVE, activeRect, serveBoost);
			gameController.groundSelector.position			= ballTarget.position;
			SetPlayerTarget(Vector3.back * -baseLineReceiveZ, 1f);
			gameController.player.canPlay = true;
			gameController.player.playerState = STATE_RECEIVING_SERVE;
			gameController.playerAI.playerState = STATE_WAITING_FOR_RETURN;
			if (!CommonScript.i.training) {
				gameController.player.activeRect = gameController.courtRect[GameController.RECT_PLAYER];	
			}
		}

		gameController.ball.ResetTrail();
		ResetGesture();
	}

    /// <summary>
    /// Tosses the ball straight up at the given speed for the serve. It detaches the ball from the
    /// hand and turns simulation on, and for the human player it shows the glow and slows time
    /// while serve power is sampled.
    /// </summary>
    public void BallThrow(float elevation)
    {
        playerState = STATE_SERVING;
        gameController.ball.gravityCoef = 1f;
        // throwSpeed is the reference vertical speed that the servePower sampling in Update
        // divides by.
        gameController.ball.throwSpeed = elevation * 1.962000f;
        gameController.ball.transform.parent = null;
        gameController.ball.ballType = BallType.THROW;
        gameController.ball.simulateBall = true;
        gameController.ball.velocityVector = Vector3.up * elevation;
        gameController.ball.lastPos = gameController.ball.transform.position;
        if (!AI)
        {
            gameController.sprBallGlow.gameObject.SetActive(true);
            gameController.SetTimeScale(0.6f, 0.2f);
        }
    }

	/// <summary>
	/// Moves this player's visible target marker and sends the motion controller to pos at speed
	/// nSpeed. Targets nearer than 0.2 are ignored during play, except in training type 1, so tiny
	/// corrections do not restart movement.
	/// </summary>
	public void SetPlayerTarget(Vector3 pos, float nSpeed) {
		if (AI)	CommonScript.i.gameController.playerAITarget.position = new Vector3(pos.x, CommonScript.i.gameController.playerAITarget.position.y, pos.z);
		else CommonScript.i.gameController.playerTarget.position = new Vector3(pos.x, CommonScript.i.gameController.playerTarget.position.y, pos.z);
		afterAnimTarget = false;
		playerTarget = pos;
		float distanceToTarget = Mathf.Abs(Vector3.Distance(playerTarget, transform.position));
		if (distanceToTarget < 0.2f && !gameController.gameInterrupted) {
			if (!CommonScript.i.training || CommonScript.i.trainingType != 1) {
				return;
			}
		}
		// Fetched again here in case this runs before Awake has cached the controller.
		if (mMotionController == null) {
			mMotionController = gameObject.GetComponent<MotionController>();
		}
		mMotionController.SetTargetPosition(pos, nSpeed);
		mMotionController.TargetStopDistance = 0.1f;
		
		// Only full-speed moves play a step sound; a short clip is used under 2 units, otherwise
		// one of clips 1 or 2.
		if (nSpeed > 0.9f) {
			float stepVol = AI ? 0.001f : 0.005f;
			float stepPitch = UnityEngine.Random.Range(1f, 1.5f);
			AudioClip stepClip = distanceToTarget < 2f ? gameController.sndSteps[0] : gameController.sndSteps[Random.Range(1, 3)];
			CommonScript.i.playSound(stepClip, stepPitch, stepVol);
		}
	}

	public void SetPlayerTargetAfterAnim() {

	}

	/// <summary>
	/// Called when a shot is heading to this player. It picks backhand or forehand from the side
	/// the ball will pass, then moves the player to where the ball crosses the right receiving
	/// line, offset sideways.
	/// </summary>
	public void ReceiveBall(Vector3 _dropPoint, Vector3 _ballDirection, float _ballSpeed) {
		if (CommonScript.i.training && AI) return;
		float relPos = gameController.ball.IntersectionOnLineZ(transform.position.z).x;
		// The ball passing on the left side of the human player selects the backhand table; for
		// the AI, which faces the other way, the test and the side offset sign are reversed.
		if ((relPos - transform.position.x < 0 && !AI) || (relPos - transform.position.x > 0 && AI)) {
			tennisShots.SELECTED_PHASE = 88600;
			playerSideOffset = -0.7f * (AI ? -1 : 1);
			// The front offset is derived from ball speed, half of it.
			playerFrontOffset = _ballSpeed / 2f;
		} else {
			tennisShots.SELECTED_PHASE = 88500;
			playerSideOffset = 0.6f * (AI ? -1 : 1);
			playerFrontOffset = _ballSpeed / 2f;
		}

		if (fieldPos == FieldPos.NET) {
			if (gameController.ball.ballType == BallType.DROP_SHOT && fieldPos != FieldPos.NET) {
				// Vector3.left * offset subtracts the offset from x, shifting the target away from
				// the ball's crossing point by the side offset.
				SetPlayerTarget(gameController.ball.IntersectionOnLineZ(serveLineReceiveZ) + Vector3.left * playerSideOffset, 1f);
			} else {
				SetPlayerTarget(gameController.ball.IntersectionOnLineZ(netReceiveZ) + Vector3.left * playerSideOffset, 1f);
			}
		} else if (fieldPos == FieldPos.BASELINE) {
			if (gameController.ball.ballType == BallType.DROP_SHOT) {
				SetPlayerTarget(gameController.ball.IntersectionOnLineZ(serveLineReceiveZ) + Vector3.left * playerSideOffset, 1f);
			} else {
				SetPlayerTarget(gameController.ball.IntersectionOnLineZ(baseLineReceiveZ) + Vector3.left * playerSideOffset, 1f);
			}
		}
	}

	/// <summary>
	/// Starts a new ease of the look-at weight from its current value to _weight; UpdateFocus
	/// completes it. A null target leaves the previous focusTarget.
	/// </summary>
	public void SetFocusWeight(float _weight, Transform _target) {
		startFocusWeigh			= focusWeigh;
		focusWeighAnim			= 0f;
		targetFocusWeigh		= _weight;
		
		if (_target == null) {
			_target				= transform;
		} else {
			focusTarget			= _target;
		}
	}

	/// <summary>
	/// Sets activeRect to the service box for the serving side, unless in training. For the human
	/// player it also computes the range of serve angles from its court position to the two front
	/// corners of that box, measured from the +z direction.
	/// </summary>
	void CalculateServingAngles() {
		Vector2 vec1;
		Vector2 vec2;
		Vector2 point  = new Vector2(transform.position.x, transform.position.z);

		if (AI) {
			if (!CommonScript.i.training) {
				if (gameController.servingSide == GameController.LEFT) {
					activeRect = gameController.courtRect[GameController.RECT_AI_SERVE_LEFT];
				} else {
					activeRect = gameController.courtRect[GameController.RECT_AI_SERVE_RIGHT];
				}
			}
		} else {
			if (gameController.servingSide == GameController.LEFT) {
				if (!CommonScript.i.training) {
					activeRect = gameController.courtRect[GameController.RECT_PLAYER_SERVE_LEFT];
				}
				Vector2 pLeft				= new Vector2(gameController.leftSideLine.x, gameController.serviceLine2.z);
				Vector2 pRight				= new Vector2(gameController.rightCenterLine.x, gameController.serviceLine2.z);
				vec1			= (pLeft - point) / (pLeft - point).magnitude;
				vec2			= (pRight - point) / (pRight - point).magnitude;
				Vector2 vec3	= new Vector2(0f, 1f);
				// Angle to the right corner, negated for the left box, gives maxServeAngle.
				// minServeAngle subtracts the angle the box spans as seen from the player, so the
				// range runs from the left corner to the right corner.
				maxServeAngle = -Vector2.Angle(vec2, vec3);
				minServeAngle = maxServeAngle - Vector2.Angle(vec1, vec2);
			} else {
				if (!CommonScript.i.training) {
					activeRect = gameController.courtRect[GameController.RECT_PLAYER_SERVE_RIGHT];
				}
				Vector2 pLeft				= new Vector2(gameController.leftCenterLine.x, gameController.serviceLine2.z);
				Vector2 pRight				= new Vector2(gameController.rightSideLine.x, gameController.serviceLine2.z);
				vec1			= (pLeft - point) / (pLeft - point).magnitude;
				vec2			= (pRight - point) / (pRight - point).magnitude;
				Vector2 vec3	= new Vector2(0f, 1f);
				maxServeAngle = Vector2.Angle(vec2, vec3);
				minServeAngle = maxServeAngle - Vector2.Angle(vec1, vec2);
			}
		}
	}

    public void EnableShotPossible()
    {
        shotPossible = true;
    }

    public void DisableShotPossible()
    {
        shotPossible = false;
    }

	/// <summary>
	/// Snaps the player to its pending move target and sets the given facing, skipping the rest of
	/// the walk; it does nothing if no target is set.
	/// </summary>
	public void MoveToTarget(Vector3 eulerTarget) {
		if (mMotionController.IsTargetMovementSet) {
			transform.position = mMotionController.TargetPosition;
			mMotionController.SetTargetRotation(Quaternion.Euler(eulerTarget));
        }
	}

    /// <summary>
    /// One entry of the shot tables: animation ID, contact time in seconds from animation start,
    /// and motion layer.
    /// </summary>
    private struct ShotAnim {
        public int animID;
        public float duration;
        public int layer;

        public ShotAnim(int _animID, float _duration, int _layer){
            animID      = _animID;
            duration    = _duration;
            layer       = _layer;
        }
    }

}
