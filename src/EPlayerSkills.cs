/// <summary>
/// The kinds of skill the shop sells.
/// </summary>
public enum EPlayerSkills
{
	gunSkill,
	superSkill,
	shield,
	engine,
	repair,
	autoTurret,
	rocket,
	bomb,
	helpPlanes,
	addLife
}
