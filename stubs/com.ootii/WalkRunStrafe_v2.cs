// Stand-in for ootii's Motion Controller: the strafing walk/run locomotion motion
namespace com.ootii.Actors.AnimationControllers {
	public class WalkRunStrafe_v2 : MotionControllerMotion {
		public WalkRunStrafe_v2 () : base() {
		}

		public WalkRunStrafe_v2 (MotionController rController) : base(rController) {
		}
	}
}
