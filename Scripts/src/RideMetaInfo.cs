/// <summary>
/// Where a ride's level is.
/// </summary>
[System.Serializable]
public class RideMetaInfo {
	public string levelName;
}
