// Stand-in for ootii's Motion Controller: the pivoting walk/run locomotion motion
namespace com.ootii.Actors.AnimationControllers {
	public class WalkRunPivot_v2 : MotionControllerMotion {
		public WalkRunPivot_v2 () : base() {
		}

		public WalkRunPivot_v2 (MotionController rController) : base(rController) {
		}
	}
}
