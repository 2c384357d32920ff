/// <summary>
/// The fighters. PlayerStats and PlayerData index by these ids, so they run from 0 without gaps.
/// </summary>
public enum CharacterNames
{
	Boxer,
	Wrestler,
	Fencer,
	Sumo,
	Ninja,
	Pirate
}
