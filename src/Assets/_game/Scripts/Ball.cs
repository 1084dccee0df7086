/*
 * Moves a tennis ball along a scripted flight from a hit point to a landing point and reacts to
 * where it goes. SetTarget turns a hit point, landing point and peak height into a half-sine arc:
 * horizontal position is lerped from start to target, while height follows
 * sinMax·sin(π·shotDuration/sinDuration), and the receiving side is told where the ball will land.
 * Update advances shotDuration every frame and, while simulateBall is set, calls UpdateBall and
 * UpdateShadow; UpdateBall handles landing, in/out, the second bounce, net contact and tutorial
 * pauses. THROW balls instead integrate velocityVector under gravity. Faults and misses go to the
 * GameController, each guarded by its gameInterrupted flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ball : MonoBehaviour {

	[HideInInspector] public GameController	gameController;
	private TrailRenderer		trail;

	public Vector3				velocityVector;

	[SerializeField] public float				gravity;

	public Vector3				startPos;
	public Vector3				targetPos;
	public Vector3				lastTargetPos;
	[SerializeField] public Transform				target;

	public List<BallPos>		ballPositions				= new List<BallPos>();
	public float				editorMaxHeight;

	[HideInInspector] public int		activateShot;

	public float				speed						= 5.0f;
	public float				elevation					= 5.0f;
	
	[HideInInspector] public int		contacts;

	public float				shotResolution				= 40;

	private Transform			shadow;
	[HideInInspector] public BallType		ballType;
	[HideInInspector] public float			throwSpeed;
	private float			serveStart					= 0.5f;
	[HideInInspector] public float			gravityCoef					= 1;
	private BoxCollider 	netDetectionCol;
	public LayerMask 		netMask;
	public Vector3 heading;
	public float distance;
	public Vector3 direction;
	public float volnyPad;
	public float fallDuration;
	private bool resetTrail;
	[HideInInspector] public bool playerShot;
	private float tFall;

	private Vector3 shotHeading;
	private float shotDistance;
	[HideInInspector] public Vector3 shotDirection;
	[HideInInspector] public float shotSpeed;

	[HideInInspector] public Rect targetRect;
	private float sinDuration = 0;
	[HideInInspector] public float sinMax;
	private float sinDistance;

	private float shotDuration = 0;
	private float simulationStart;



	/// <summary>
	/// Needs objects named ballShadow and court/colliders/net_detection under the same parent.
	/// gravity is forced to 5 here, replacing any Inspector value, and ResetBall then overwrites
	/// velocityVector again with (0,3,-15).
	/// </summary>
	private void Awake () {		
		shadow = transform.parent.Find("ballShadow").transform;
		netDetectionCol = transform.parent.Find("court/colliders/net_detection").GetComponent<BoxCollider>();
		trail = GetComponent<TrailRenderer>();
		simulateBall = false;
		gravity = 5;
		velocityVector = Vector3.zero;
		velocityVector = new Vector3(0, 6, -15);
		ResetBall();
	}

	public bool simulateBall = false; 
	/// <summary>
	/// Both points are flattened to y = 0, so only _hitPoint.y and maxHeight shape the vertical
	/// arc. _coef, times an extra 1.1, scales gravity and so shortens every fall time derived
	/// below. The hit and target points must differ horizontally, because direction and
	/// shotDirection divide by their distance.
	/// </summary>
	public void SetTarget ( Vector3 _hitPoint, Vector3 _targetPos, float maxHeight, BallType _type, Rect _targetRect, float _coef = 1 ) {
		gravityCoef = _coef*1.1F;
		targetRect = _targetRect;
		ballType = _type;
		if ( ! trail.enabled ) {
			trail.enabled = true;
		}

		speed = 0;
		contacts = 0;
		resetTrail = true;
		 
		velocityVector = Vector3.zero;
		startPos = new Vector3( _hitPoint.x, 0, _hitPoint.z );
		targetPos = new Vector3( _targetPos.x, 0, _targetPos.z );
		
		heading = targetPos - startPos;
		distance = heading.magnitude;
		direction = heading / distance;
		// A shot travelling toward +z counts as the player's; this picks who receives it below and
		// the arc colour in DrawTrajectory.
		if ( direction.z > 0) {
			playerShot = true;
		} else {
			playerShot = false;
		}

		fallDuration = 0;
		// shotDirection points from the target back to the hit point; the THROW update subtracts
		// shotDirection·shotSpeed, so the ball still moves toward the target.
		shotHeading = new Vector3(_hitPoint.x, 0, _hitPoint.z) - new Vector3(_targetPos.x, 0, _targetPos.z);
		shotDistance = shotHeading.magnitude;
		shotDirection = shotHeading / distance;

		// Serves, and shots hit from at or above the peak, start the arc at its apex (serveStart
		// 0.5): tFall is a single fall from sinMax and the whole arc lasts twice that. Example
		// with gravity·gravityCoef = 5.5 and maxHeight 2.75: tFall = √(5.5/5.5) = 1 s, sinDuration
		// = 2 s.
		if ( _type == BallType.SERVE ) {
			 sinMax = maxHeight/Mathf.Sin(Mathf.PI/2);
			tFall = GetFreeFallDuration( sinMax );
			sinDuration = tFall*2;
			velocityVector = Vector3.zero;
			serveStart = 0.5F;
		} else  if ( _type == BallType.SMATCH ) {
			tFall = GetFreeFallDuration( maxHeight ) + GetFreeFallDuration ( maxHeight-_hitPoint.y );
			sinDuration = GetFreeFallDuration( maxHeight ) * 2;
			velocityVector = Vector3.zero;
			sinMax = maxHeight;
			serveStart = 1;
		} else {
			if ( maxHeight > _hitPoint.y ) {
				tFall = GetFreeFallDuration( maxHeight ) + GetFreeFallDuration ( maxHeight-_hitPoint.y );
				sinDuration = GetFreeFallDuration( maxHeight ) * 2;
				velocityVector = Vector3.zero;
				sinMax = maxHeight;
				serveStart = 1;
				
			} else {
				sinMax = maxHeight/Mathf.Sin(Mathf.PI/2);
				tFall = GetFreeFallDuration( sinMax );
				sinDuration = tFall*2;
				velocityVector = Vector3.zero;
				serveStart = 0.5F;
			}
		}

		// Horizontal speed that covers the ground distance in tFall, e.g. 10 units over 1 s gives
		// 10.
		shotSpeed = distance / tFall;
		simulateMove = true;
		if ( _type == BallType.SERVE ) {
			if ( CommonScript.i.activeCourt == 2 ||  CommonScript.i.activeCourt == 3 ) {
				// Displayed serve speed stretches the difference from 18 by 1.5 and scales by 10;
				// courts 2 and 3 also apply the kilometre-to-mile factor. Example: shotSpeed 20
				// gives (18 + 3)·10 = 210, or 130 on those courts.
				CommonScript.i.gameController.courtController.SetServeSpeed((int)((18 + (shotSpeed-18)*1.5F)*10* 0.6213712F));
			} else {
				CommonScript.i.gameController.courtController.SetServeSpeed((int)((18 + (shotSpeed-18)*1.5F)*10));
			}

			
		}

		if ( Application.isPlaying ) {
			if (playerShot) {
				gameController.playerAI.ReceiveBall( _targetPos, shotDirection, shotSpeed );
			} else {
				gameController.player.ReceiveBall( _targetPos, shotDirection, shotSpeed );
			}
		}
		// Ground distance the complete sine arc would cover at shotSpeed.
		sinDistance = sinDuration * shotSpeed;


		// For a derived start, the clock begins where the rest of the arc spans exactly
		// shotDistance: with sinDuration 2, sinDistance 20 and shotDistance 15 it starts at 2·(1 −
		// 0.75) = 0.5. Both values are set equal so the lerp in UpdateBall begins at 0.
		if ( serveStart == 1 ) {
			shotDuration = sinDuration * (1 - shotDistance/sinDistance);
			simulationStart = sinDuration * (1 - shotDistance/sinDistance);
		} else {
			shotDuration= sinDuration * serveStart;
			simulationStart = sinDuration * serveStart;
		}

		DrawTrajectory();
	}


	/// <summary>
	/// Draws the predicted arc as debug lines in 100 sine steps, from the current start fraction to
	/// the end; the x/z lerp is rescaled so the first drawn sample sits on startPos.
	/// </summary>
	private void DrawTrajectory ( ) {
		int resolution = 100;
		Vector3 beginPos = startPos;
		Vector3 movingPos;
		float sinStart = simulationStart / sinDuration;
		for ( int i = (int)(resolution*sinStart); i < resolution; i++ ) {
			
			movingPos = Vector3.Lerp ( startPos, targetPos, (float)(i-(int)(resolution*sinStart))/(float)(resolution-(int)(resolution*sinStart)));
			movingPos = new Vector3(movingPos.x, sinMax * Mathf.Sin(Mathf.PI * ((float)i / (float)resolution)), movingPos.z);
			Debug.DrawLine ( beginPos, movingPos, playerShot ? Color.red : Color.green, 10.0f);
			
			beginPos = movingPos;
		}
		Debug.DrawLine ( beginPos, targetPos, playerShot ? Color.red : Color.green, 1.0f);
	}

	/// <summary>
	/// Time to fall height h from rest under gravity·gravityCoef: t = √(2h/g).
	/// </summary>
	private float GetFreeFallDuration ( float h) {
		return Mathf.Sqrt	( 2*h / (gravity*gravityCoef));
	}

	private float GetFreeFallSpeed( float t ) {
		return gravity*gravityCoef*t;
	}

	/// <summary>
	/// Returns the index of the first ballPositions entry with the given availableShotID and stores
	/// that index minus 28 in activateShot; returns -1 and leaves activateShot unchanged when none
	/// matches.
	/// </summary>
	private int GetPossibleShotPoint ( int _shotID ) {
		for ( int i = 0; i < ballPositions.Count; i++ ) {
			if ( ballPositions[i].availableShotID == _shotID ) {
				activateShot = i-28;
				return i;
			}
		}
		return -1;
	}

	private void Update () {
		// The flight clock advances even while interrupted or not simulating.
		shotDuration += Time.deltaTime;

		if ( interrupted ) {
			return;
		}

		if ( ! simulateBall ) {
			shadow.gameObject.SetActive ( false );
			return;
		}
		UpdateBall (  );
		UpdateShadow ( );

		// Leaving the active court ends the rally as a miss, but training modes other than type 1
		// start no interruption; in training, a ball hit by the opponent also retries the target.
		if ( ! IsBallInRect ( gameController.courtRect[GameController.RECT_ACTIVE_COURT] ) ) {
			if ( ! gameController.gameInterrupted ) {
				if (! CommonScript.i.training || CommonScript.i.trainingType == 1 ) {
					StartCoroutine ( gameController.GameInterruption( 1f, GameController.INT_MISS ) );
				}
				   
				gameController.AddTempBall ( this );

				if ( CommonScript.i.training && !playerShot ) {
					gameController.StartCoroutine ( gameController.RetryTrainingTarget() );
				}
				
			}
		}
	}

	private void UpdateShadow (  ) {
		if ( ! shadow.gameObject.activeInHierarchy ) {
			shadow.gameObject.SetActive ( true );
		}
		// Offsets the shadow diagonally by the ball's height (full along x, half along z) and
		// keeps its own y; at height 0.03 it sits directly under the ball.
		shadow.position = new Vector3 ( transform.position.x + (transform.position.y-0.03F), shadow.position.y, transform.position.z + (transform.position.y-0.03F)*0.5F);
	}

	private bool simulateMove = true;
	[HideInInspector] public bool interrupted; 

	/// <summary>
	/// Makes Update return before any movement and hides the mesh; shotDuration keeps counting.
	/// </summary>
	public void Interrupt	() {
		interrupted = true;
		GetComponent<MeshRenderer>().enabled = false;
	}

	/// <summary>
	/// Attaches the ball at parent's origin and clears all motion, so it stays put until
	/// simulateBall is set again.
	/// </summary>
	public void PlaceBall( Transform parent) {
		GetComponent<MeshRenderer>().enabled = true;
		interrupted = false;
		trail.enabled = false;
		simulateBall = false;
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		shotSpeed = 0;
		shotDirection = Vector3.zero;
		velocityVector = Vector3.zero;

	}
	
	private Vector3 newPos;
	[HideInInspector] public Vector3 lastPos;

	public void UpdateBall (  ) {
		if ( ! simulateMove ) {
			return;
		}
		if ( resetTrail ) {
			ResetTrail();
			resetTrail = false;
		}
		// The arc has run out, so the ball is on the ground. On the first contact, targetRect
		// decides in or out. THROW balls and arcs with sinDuration 0 never bounce here.
		if ( shotDuration > sinDuration && ballType != BallType.THROW && sinDuration > 0) {
			if ( contacts == 0 && ! targetRect.Contains ( new Vector2(targetPos.x, targetPos.z) ) ) {
				if ( ! CommonScript.i.training || (CommonScript.i.training && playerShot)) {
					if ( ballType == BallType.SERVE) {
						if ( ! gameController.gameInterrupted ) {						
							if ( !CommonScript.i.training || CommonScript.i.trainingType == 1 ) {
								StartCoroutine( gameController.GameInterruption ( 0.5f, GameController.INT_FAULT));
							}
							Debug.Log("adding temp ball SERVE FAULT");
							gameController.AddTempBall ( this );

							if ( CommonScript.i.training && CommonScript.i.trainingType == 1) {
								gameController.SetGameMessage ( "OUT" );
							}
						}
					} else {
						if ( ! gameController.gameInterrupted ) {
						
							if ( ! CommonScript.i.training )
								CommonScript.i.playSound ( gameController.sndCrowd[0], 0.1f );
							gameController.SetGameMessage ( "OUT" );
							Debug.Log("adding temp ball OUT");
							if ( !CommonScript.i.training || CommonScript.i.trainingType == 1 ) {
								StartCoroutine( gameController.GameInterruption ( 0.5f, GameController.INT_OUT));
							}
							gameController.AddTempBall ( this );

							if ( CommonScript.i.training ) {
								gameController.StartCoroutine ( gameController.RetryTrainingTarget() );
							} else {
								gameController.PlayRefereeSounds(GameController.SND_OUT);
							}
						}
					}
				}
			} else if (contacts == 0 && targetRect.Contains ( new Vector2(targetPos.x, targetPos.z) ) ) {
				if (  CommonScript.i.training && playerShot) {
					gameController.SetGameMessage (LocalizationManager.i.GetText("PERFECT"));
					gameController.StartCoroutine ( gameController.SetNextTrainingTarget() );
					gameController.AddTempBall ( this );
				}
			}

			// Every landing starts a lower bounce; the second contact ends the rally as a miss.
			BallDrop();
			
			contacts++;
			if ( contacts >= 2 ) {
				if ( ! gameController.gameInterrupted ) {
					if ( !CommonScript.i.training || CommonScript.i.trainingType == 1 ) {
						StartCoroutine( gameController.GameInterruption ( 0.2f, GameController.INT_MISS));
					}
					gameController.AddTempBall ( this );
				}
			}
			
		}
		if ( ballType != BallType.THROW && sinDuration > 0) {
			// Lerp clamps its fraction to 0..1. With serveStart 0.5 the clock starts at half of
			// sinDuration, where the sine is 1, so the ball begins at its peak sinMax.
			newPos = Vector3.Lerp (startPos, targetPos, (shotDuration-simulationStart)/ (sinDuration-simulationStart));
			newPos = new Vector3(newPos.x, sinMax * Mathf.Sin(Mathf.PI * (shotDuration / sinDuration)), newPos.z);

		} else {
			// Plain gravity integration, plus steady horizontal motion of shotSpeed toward the
			// target.
			velocityVector = velocityVector + Vector3.down * (gravity*gravityCoef) * Time.deltaTime;
			newPos = transform.position + (velocityVector - shotDirection * shotSpeed) * Time.deltaTime;

		}


		// Tutorial step 0 pauses at the top of the toss, once vertical velocity stops rising, and
		// hands input to the player.
		if ( ballType == BallType.THROW && gameController.tutorialActive && gameController.tutorial.step == 0 && velocityVector.y <= 0 ) {
			gameController.SetTimeScale( 0, 0 );
			gameController.paused = true;
			gameController.tutorial.NextStep();
			gameController.tutorial.gameObject.SetActive (true);
			
			gameController.player.ResetGesture();
			gameController.player.inputEnabled = true;
			
		}

		
		// The net is raycast only while the previous position is inside the net detection box; the
		// ray runs from lastPos toward newPos for up to 10 units against netMask.
		if ( netDetectionCol.bounds.Contains ( lastPos ) ) {
			RaycastHit rayHit;
			if (Physics.Raycast ( lastPos, newPos - lastPos, out rayHit, 10, netMask ) ) {
				Debug.Log ( "NET HITT" );
				transform.position = rayHit.point;
				if ( !gameController.gameInterrupted ) {
					Debug.Log ( "NET INTERUPTION" );
					// On a net hit the ball rebounds at a tenth of its speed with a small upward
					// kick and a peak 1.2 times the contact height. The rally ends as a fault on a
					// serve and as a net call otherwise.
					shotSpeed = -shotSpeed*0.1F;
					velocityVector = Vector3.up*1.5F;
					sinMax = transform.position.y*1.2F;

					if ( !CommonScript.i.training || CommonScript.i.trainingType == 1 ) {
						if ( ballType == BallType.SERVE ) {
							StartCoroutine( gameController.GameInterruption ( 0.5f, GameController.INT_FAULT));
						} else {
							StartCoroutine( gameController.GameInterruption ( 0.5f, GameController.INT_NET));
						}
					}

					Debug.Log("adding temp ball NET");
					gameController.AddTempBall ( this );

					if ( CommonScript.i.training ) {
						gameController.StartCoroutine ( gameController.RetryTrainingTarget() );
					}
				}
			} else {
				transform.position = newPos;
			}
		} else {
			transform.position = newPos;
		}		
		// Stores the computed position, not the net contact point; it feeds the next frame's net
		// check.
		lastPos = newPos;

		// Each of these tutorial steps pauses the game as soon as the ball crosses to z < 0.
		if ( gameController.tutorialActive && gameController.tutorial.step == 5 ) {
			if ( newPos.z < 0 ) {
				gameController.tutorial.NextStep();
				gameController.tutorial.gameObject.SetActive (true);
				gameController.paused = true;
				gameController.SetTimeScale ( 0,0 );
			}
		} else if ( gameController.tutorialActive && gameController.tutorial.step == 9 ) {
			if ( newPos.z < 0 ) {
				gameController.tutorial.NextStep();
				gameController.tutorial.gameObject.SetActive (true);
				gameController.paused = true;
				gameController.SetTimeScale ( 0,0 );
			}
		} else if ( gameController.tutorialActive && gameController.tutorial.step == 14 ) {
			if ( newPos.z < 0 ) {
				gameController.tutorial.NextStep();
				gameController.tutorial.gameObject.SetActive (true);
				gameController.paused = true;
				gameController.SetTimeScale ( 0,0 );
			}
		} else if ( gameController.tutorialActive && gameController.tutorial.step == 17 ) {
			if ( newPos.z < 0 ) {
				gameController.tutorial.NextStep();
				gameController.tutorial.gameObject.SetActive (true);
				gameController.paused = true;
				gameController.SetTimeScale ( 0,0 );
			}
		}
	}

	/// <summary>
	/// Starts the next bounce from the landing point, with the peak lowered to 80%. The overshoot
	/// past sinDuration becomes the new simulationStart, so the lerp restarts near 0. The new
	/// target extends along direction by shotSpeed·sinDuration/(sinDuration − old simulationStart);
	/// e.g. 10, 2 and 1 give 20 units.
	/// </summary>
	private void BallDrop(  ) {
		
		sinMax = sinMax * 0.8F;
		shotDuration -= sinDuration;   
		startPos = targetPos;
		targetPos = startPos + direction * (shotSpeed * ( sinDuration/(sinDuration - simulationStart) ));
		simulationStart = shotDuration;

		DrawTrajectory();

		CommonScript.i.playSound ( gameController.ballDrop[Random.Range ( 0,gameController.ballDrop.Length )], 1.0f );

	}

	Rect courtBounds;
	[HideInInspector] public int ballMovementIndex;
	/// <summary>
	/// When the ball reaches either z edge of the active court's bounds, this turns it back along z
	/// at 80%, restores lastPos and ends the rally as a miss.
	/// </summary>
	private void CheckCourtBounds () {
		courtBounds = gameController.courtBounds [CommonScript.i.activeCourt];
		if ( transform.position.z <= courtBounds.y || transform.position.z >= courtBounds.y + courtBounds.height  ) {
			shotDirection = new Vector3(shotDirection.x, shotDirection.y,  -shotDirection.z*0.8F );
			if ( transform.position != lastPos ) {
				transform.position = lastPos;
			}
      
			if ( !CommonScript.i.training || CommonScript.i.trainingType == 1 ) {
				StartCoroutine( gameController.GameInterruption ( 0.1f, GameController.INT_MISS));
			}
			
			gameController.AddTempBall ( this );
			
		}
	}

	public void ResetTrail (){
		trail.Clear();
	}

	public void ResetBall () {
		contacts = 0;
		startPos = transform.position;
		velocityVector = new Vector3(0,3,-15);

		ResetTrail();
	}

	public float DistanceToPoint ( Vector3 _targetPos ) {
		// Horizontal distance: both points have their y removed.
		return ((_targetPos + Vector3.down * _targetPos.y) - (transform.position + Vector3.down * transform.position.y)).magnitude;
	}

	public float DistanceToDrop () {
		// targetPos already has y = 0, so only the ball is flattened.
		return (targetPos - (transform.position + Vector3.down * transform.position.y)).magnitude;
	}

	/// <summary>
	/// After PlaceBall shotSpeed is 0, and float division then yields infinity, or NaN for a zero
	/// distance.
	/// </summary>
	public float TimeToDistance ( float _distance ) {
		return _distance / shotSpeed;
	}


	public bool IsBallInRect ( Rect _rect ) {
		// Tests the ball's x/z; the true argument also matches rects with negative width or
		// height.
		return _rect.Contains ( new Vector2(transform.position.x, transform.position.z), true );
	}


	/// <summary>
	/// Point where the line through the ball along shotDirection crosses z = _lineZ;
	/// shotDirection.z must be non-zero. Example: ball at x 2, z 5, line z 0, direction (0.6, 0,
	/// 0.8): x = 2 − 5·0.75 = −1.75.
	/// </summary>
	public Vector3 IntersectionOnLineZ ( float _lineZ ) {
		float deltaZ = transform.position.z - _lineZ;
		return new Vector3( transform.position.x - deltaZ * shotDirection.x / shotDirection.z, 0, _lineZ );
	}
}
