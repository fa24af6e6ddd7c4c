// Stands in for the Android immersive-mode plug-in's ImmersiveModeEnabler: hides the system navigation bar, which a desktop player does not have.
public static class ImmersiveModeEnabler {
	public static void HideNavigationBar ()
	{
	}
}
