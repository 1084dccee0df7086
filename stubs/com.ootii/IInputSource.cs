// Stand-in for ootii's Motion Controller: the input source a motion reads its action alias from
namespace com.ootii.Input {
	public interface IInputSource {
		bool IsJustPressed (string rAction);
	}
}
