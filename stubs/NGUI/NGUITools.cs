// Stands in for the NGUI toolkit: NGUITools helpers.
public static class NGUITools
{
	// As on a device (not the editor), the object is destroyed at the end of the frame.
	public static void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj != null) UnityEngine.Object.Destroy(obj);
	}
}
