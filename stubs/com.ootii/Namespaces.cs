// Stand-in for ootii's Motion Controller: namespaces the game's motions import (a type makes each one exist)
namespace com.ootii.Data.Serializers {
	internal static class Anchor {
	}
}

namespace com.ootii.Geometry {
	internal static class Anchor {
	}
}

namespace com.ootii.Helpers {
	internal static class Anchor {
	}
}

namespace com.ootii.Messages {
	internal static class Anchor {
	}
}
