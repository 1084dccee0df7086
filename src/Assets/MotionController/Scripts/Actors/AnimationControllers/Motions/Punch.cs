using UnityEngine;


namespace com.ootii.Actors.AnimationControllers
{
    /// <summary>
    /// Serve and stroke motion: plays the selected phase on its layer
    /// </summary>
    [MotionName("Punch")]
    [MotionDescription("Plays the selected serve or stroke phase until its layer is back in idle.")]
    public class Punch : MotionControllerMotion
    {
        public int SELECTED_PHASE = 0;

        public global::Player player;

        public int STATE_IdlePose = -1;


        /// <summary>
        /// Default constructor
        /// </summary>
        public Punch()
            : base()
        {
            _Priority = 50f;

            mIsStartable = true;
        }

        public Punch(MotionController rController)
            : base(rController)
        {
            _Priority = 50f;

            mIsStartable = true;
        }

        /// <summary>
        /// Called to start the motion
        /// </summary>
        /// <param name="rPrevMotion">Motion being activated</param>
        public override bool Activate(MotionControllerMotion rPrevMotion)
        {
            mMotionController.SetAnimatorMotionPhase(mMotionLayer.AnimatorLayerIndex, SELECTED_PHASE);
            return base.Activate(rPrevMotion);
        }

        /// <summary>
        /// Ends the motion once its layer has played the phase out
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
        /// Looks up the ids of the motion's animator states.
        /// </summary>
        public override void LoadAnimatorData()
        {
            string lLayerName = mMotionController.Animator.GetLayerName(mMotionLayer.AnimatorLayerIndex);
            STATE_IdlePose = mMotionController.AddAnimatorName("" + lLayerName + ".Punch-SM.IdlePose");
        }
    }
}
