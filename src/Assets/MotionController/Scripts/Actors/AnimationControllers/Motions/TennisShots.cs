using com.ootii.Data.Serializers;
using com.ootii.Geometry;
using com.ootii.Helpers;
using com.ootii.Input;
using com.ootii.Messages;
using System;
using UnityEngine;


namespace com.ootii.Actors.AnimationControllers
{
    /// <summary>
    /// Starting point for adding your own custom motions
    /// </summary>
    [MotionName("Tennis Shots")]
    [MotionDescription("Starting point for your own custom motions.")]
    public class TennisShots : MotionControllerMotion
    {
        public const int PHASE_UNKNOWN = 0;
        public const int PHASE_START = 0;
        public int PHASE_BASIC_FOREHAND = 9001;
        public int PHASE_SEMI_OPEN_FOREHAND = 9002;
        public int PHASE_BASIC_SERVE = 9200;

        public int TARGET_SHOT_PHASE = 9200;

        public int STATE_Empty = -1;
        public int STATE_BasicForehand = -1;
        public int STATE_IdlePose = -1;
        public int STATE_SemiOpenForehand = -1;
        public int STATE_InsideOutForehand = -1;
        public int STATE_TopSpinForehand = -1;
        public int STATE_SliceForehand = -1;
        public int STATE_DropShotForehand = -1;
        public int STATE_BackhandTopSpin = -1;
        public int STATE_BasicServe = -1;
        public int TRANS_AnyState_SemiOpenForehand = -1;
        public int TRANS_EntryState_SemiOpenForehand = -1;
        public int TRANS_BasicForehand_IdlePose = -1;
        public int TRANS_SemiOpenForehand_IdlePose = -1;
        public int TRANS_InsideOutForehand_IdlePose = -1;
        public int TRANS_TopSpinForehand_IdlePose = -1;
        public int TRANS_SliceForehand_IdlePose = -1;
        public int TRANS_DropShotForehand_IdlePose = -1;
        public int TRANS_BackhandTopSpin_IdlePose = -1;
        public int TRANS_BasicServe_IdlePose = -1;


        /// <summary>
        /// Default constructor
        /// </summary>
        public TennisShots()
            : base()
        {
            _Priority = 50f;
            _ActionAlias = "Fire1";

            mIsStartable = true;
        }

        public TennisShots(MotionController rController)
            : base(rController)
        {
            _Priority = 50f;
            _ActionAlias = "Fire1";

            mIsStartable = true;
        }

        /// <summary>
        /// Called to initialize the motion
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// Determines if we should try to activate this motion
        /// </summary>
        /// <returns></returns>
        public override bool TestActivate()
        {
            // Ensure we're allowed to start
            if (!mIsStartable) { return false; }
            // Not if we're in the air
            if (!mMotionController.IsGrounded) { return false; }

            // Test if the motion should start.
            if (_ActionAlias.Length > 0 && mMotionController._InputSource != null && mMotionController._InputSource.IsJustPressed(_ActionAlias))
            {
                int rand_num = UnityEngine.Random.Range(0, 3);
                if (rand_num == 0)
                {
                    TARGET_SHOT_PHASE = PHASE_BASIC_FOREHAND;
                }
                else if (rand_num == 1)
                {
                    TARGET_SHOT_PHASE = PHASE_SEMI_OPEN_FOREHAND;
                }
                else if (rand_num == 2)
                {
                    TARGET_SHOT_PHASE = PHASE_BASIC_SERVE;
                }

                TARGET_SHOT_PHASE = PHASE_SEMI_OPEN_FOREHAND;

                Debug.Log("player pos " + mMotionController.transform.position + " layer " + mMotionLayer.AnimatorLayerIndex);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if an already active motion should remain active
        /// </summary>
        /// <returns></returns>
        public override bool TestUpdate()
        {
            return true;
        }

        /// <summary>
        /// This is where you can determine if the new motion should interrupt this motion.
        /// </summary>
        /// <param name="rMotion">MotionControllerMotion that wants to interrupt this motion</param>
        /// <returns>Determines if this motion, or the new motion wins</returns>
        public override bool TestInterruption(MotionControllerMotion rMotion)
        {
            return true;
        }

        /// <summary>
        /// Called to start the motion
        /// </summary>
        /// <param name="rPrevMotion">Motion being activated</param>
        public override bool Activate(MotionControllerMotion rPrevMotion)
        {
            Debug.Log("activating ");

            mMotionController.SetAnimatorMotionPhase(mMotionLayer.AnimatorLayerIndex, PHASE_SEMI_OPEN_FOREHAND);
            return base.Activate(rPrevMotion);
        }

        /// <summary>
        /// Called to end the motion
        /// </summary>
        public override void Deactivate()
        {
            Debug.Log("deactivated ");
            base.Deactivate();
        }

        /// <summary>
        /// Update the movement that comes off the root position
        /// </summary>
        /// <param name="rDeltaTime"></param>
        /// <param name="rUpdateIndex"></param>
        /// <param name="rVelocityDelta"></param>
        /// <param name="rRotationDelta"></param>
        public override void UpdateRootMotion(float rDeltaTime, int rUpdateIndex, ref Vector3 rVelocityDelta, ref Quaternion rRotationDelta)
        {
        }

        /// <summary>
        /// Allow the motion to modify the rotation as needed
        /// </summary>
        /// <param name="rDeltaTime">Time since the last update</param>
        /// <param name="rUpdateIndex">Index of the update cycle since the last render frame.</param>
        public override void Update(float rDeltaTime, int rUpdateIndex)
        {
            if (mMotionLayer._AnimatorStateID == STATE_IdlePose)
            {
                Deactivate();
            }
        }

        /// <summary>
        /// This is a public value to know if we have animator code that was
        /// auto-generated.
        /// </summary>
        public override bool HasAutoGeneratedCode
        {
            get { return true; }
        }

        /// <summary>
        /// Returns if the motion is in a state it wants to be in. This allows
        /// motions to control their own transition exit states.
        /// </summary>
        /// <returns>Determines if the motion is ok with having a transition occur</returns>
        public override bool IsInMotionState
        {
            get
            {
                int lStateID = mMotionLayer.AnimatorStateID;
                int lTransitionID = mMotionLayer.AnimatorTransitionID;

                if (lTransitionID == 0)
                {
                    if (lStateID == STATE_Empty) { return true; }
                    if (lStateID == STATE_BasicForehand) { return true; }
                    if (lStateID == STATE_IdlePose) { return true; }
                    if (lStateID == STATE_SemiOpenForehand) { return true; }
                    if (lStateID == STATE_InsideOutForehand) { return true; }
                    if (lStateID == STATE_TopSpinForehand) { return true; }
                    if (lStateID == STATE_SliceForehand) { return true; }
                    if (lStateID == STATE_DropShotForehand) { return true; }
                    if (lStateID == STATE_BackhandTopSpin) { return true; }
                    if (lStateID == STATE_BasicServe) { return true; }
                }

                if (lTransitionID == TRANS_AnyState_SemiOpenForehand) { return true; }
                if (lTransitionID == TRANS_EntryState_SemiOpenForehand) { return true; }
                if (lTransitionID == TRANS_BasicForehand_IdlePose) { return true; }
                if (lTransitionID == TRANS_SemiOpenForehand_IdlePose) { return true; }
                if (lTransitionID == TRANS_InsideOutForehand_IdlePose) { return true; }
                if (lTransitionID == TRANS_TopSpinForehand_IdlePose) { return true; }
                if (lTransitionID == TRANS_SliceForehand_IdlePose) { return true; }
                if (lTransitionID == TRANS_DropShotForehand_IdlePose) { return true; }
                if (lTransitionID == TRANS_BackhandTopSpin_IdlePose) { return true; }
                if (lTransitionID == TRANS_BasicServe_IdlePose) { return true; }
                return false;
            }
        }

        /// <summary>
        /// Tests if the animator node id passed in is part of the motion
        /// on the motions animation layer
        /// </summary>
        /// <param name="rStateID">ID of the state to test for</param>
        /// <returns>Boolean that determines if the state is part of the motion</returns>
        public override bool IsMotionState(int rStateID)
        {
            int lStateID = rStateID;

            if (lStateID == STATE_Empty) { return true; }
            if (lStateID == STATE_BasicForehand) { return true; }
            if (lStateID == STATE_IdlePose) { return true; }
            if (lStateID == STATE_SemiOpenForehand) { return true; }
            if (lStateID == STATE_InsideOutForehand) { return true; }
            if (lStateID == STATE_TopSpinForehand) { return true; }
            if (lStateID == STATE_SliceForehand) { return true; }
            if (lStateID == STATE_DropShotForehand) { return true; }
            if (lStateID == STATE_BackhandTopSpin) { return true; }
            if (lStateID == STATE_BasicServe) { return true; }
            return false;
        }

        /// <summary>
        /// Tests if the animator node id passed in is part of the motion
        /// on the motions animation layer
        /// </summary>
        /// <param name="rStateID">ID of the state to test for</param>
        /// <param name="rTransitionID">ID of the transition to test for</param>
        /// <returns>Boolean that determines if the state is part of the motion</returns>
        public override bool IsMotionState(int rStateID, int rTransitionID)
        {
            if (rTransitionID == 0)
            {
                int lStateID = rStateID;

                if (lStateID == STATE_Empty) { return true; }
                if (lStateID == STATE_BasicForehand) { return true; }
                if (lStateID == STATE_IdlePose) { return true; }
                if (lStateID == STATE_SemiOpenForehand) { return true; }
                if (lStateID == STATE_InsideOutForehand) { return true; }
                if (lStateID == STATE_TopSpinForehand) { return true; }
                if (lStateID == STATE_SliceForehand) { return true; }
                if (lStateID == STATE_DropShotForehand) { return true; }
                if (lStateID == STATE_BackhandTopSpin) { return true; }
                if (lStateID == STATE_BasicServe) { return true; }
            }

            if (rTransitionID == TRANS_AnyState_SemiOpenForehand) { return true; }
            if (rTransitionID == TRANS_EntryState_SemiOpenForehand) { return true; }
            if (rTransitionID == TRANS_BasicForehand_IdlePose) { return true; }
            if (rTransitionID == TRANS_SemiOpenForehand_IdlePose) { return true; }
            if (rTransitionID == TRANS_InsideOutForehand_IdlePose) { return true; }
            if (rTransitionID == TRANS_TopSpinForehand_IdlePose) { return true; }
            if (rTransitionID == TRANS_SliceForehand_IdlePose) { return true; }
            if (rTransitionID == TRANS_DropShotForehand_IdlePose) { return true; }
            if (rTransitionID == TRANS_BackhandTopSpin_IdlePose) { return true; }
            if (rTransitionID == TRANS_BasicServe_IdlePose) { return true; }
            return false;
        }

        /// <summary>
        /// Since we are no longer storing IDs, we should perform our lookups now.
        /// </summary>
        public override void LoadAnimatorData()
        {
            string lLayerName = mMotionController.Animator.GetLayerName(mMotionLayer.AnimatorLayerIndex);
            TRANS_AnyState_SemiOpenForehand = mMotionController.AddAnimatorName("AnyState -> " + lLayerName + ".TennisShots-SM.SemiOpenForehand");
            TRANS_EntryState_SemiOpenForehand = mMotionController.AddAnimatorName("Entry -> " + lLayerName + ".TennisShots-SM.SemiOpenForehand");
            STATE_Empty = mMotionController.AddAnimatorName("" + lLayerName + ".Empty");
            STATE_BasicForehand = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.BasicForehand");
            TRANS_BasicForehand_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.BasicForehand -> " + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_SemiOpenForehand = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.SemiOpenForehand");
            TRANS_SemiOpenForehand_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.SemiOpenForehand -> " + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_InsideOutForehand = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.InsideOutForehand");
            TRANS_InsideOutForehand_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.InsideOutForehand -> " + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_TopSpinForehand = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.TopSpinForehand");
            TRANS_TopSpinForehand_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.TopSpinForehand -> " + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_SliceForehand = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.SliceForehand");
            TRANS_SliceForehand_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.SliceForehand -> " + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_DropShotForehand = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.DropShotForehand");
            TRANS_DropShotForehand_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.DropShotForehand -> " + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_BackhandTopSpin = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.BackhandTopSpin");
            TRANS_BackhandTopSpin_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.BackhandTopSpin -> " + lLayerName + ".TennisShots-SM.IdlePose");
            STATE_BasicServe = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.BasicServe");
            TRANS_BasicServe_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".TennisShots-SM.BasicServe -> " + lLayerName + ".TennisShots-SM.IdlePose");
        }
    }
}
