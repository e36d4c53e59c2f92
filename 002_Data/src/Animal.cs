/// <summary>
/// Holds an animal type name, the level it unlocks at, and whether it was viewed.
/// </summary>
public class Animal
{
	public string animalType;

	public int unlockLevel;

	public bool viewed;

	public Animal(string newName, int newPower, bool view)
	{
		animalType = newName;
		unlockLevel = newPower;
		viewed = view;
	}
}
