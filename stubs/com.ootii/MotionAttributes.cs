// Stand-in for ootii's Motion Controller: the name and description a motion shows in the editor
using System;

namespace com.ootii.Actors.AnimationControllers {
	[AttributeUsage(AttributeTargets.Class)]
	public class MotionNameAttribute : Attribute {
		public string Value;

		public MotionNameAttribute (string rValue) {
			Value = rValue;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class MotionDescriptionAttribute : Attribute {
		public string Value;

		public MotionDescriptionAttribute (string rValue) {
			Value = rValue;
		}
	}
}
