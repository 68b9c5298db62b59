// Stand-in for the PointGrab hand-tracking camera SDK: whether a palm is seen, which the host sets,
// and whether the camera's view is shown.
public static class PointGrabPlugin {

	public class PalmResult {
		public bool isValid;
	}

	public static PalmResult palmResult = new PalmResult();
	public static bool cameraViewVisible;
}
