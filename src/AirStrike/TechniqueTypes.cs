namespace AirStrike
{
	/// <summary>
	/// The kinds of enemy unit; Unknown is what a unit name without a read type gets.
	/// </summary>
	public enum TechniqueTypes
	{
		Unknown = -1,
		Fighter,
		HeavyFighter,
		Bomber,
		Kamikadze
	}
}
