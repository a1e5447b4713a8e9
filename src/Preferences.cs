/// <summary>
/// Stores a single serializable flag for turning Google sign-in off.
/// </summary>
[System.Serializable]
public class Preferences {
	public bool GoogleSignInOff;
}
