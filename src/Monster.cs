/// Kinds of enemies counted by GlobalLevelList.AddKill, which seeds counters for 0 to 11.
public enum Monster
{
	Demon = 0,
	Goblin = 1,
	Golem = 2,
	Human = 3,
	Skeleton = 4,
	Slime = 5,
	Spider = 6,
	Beast = 7,
	Construct = 8,
	Risen = 9,
	Orc = 10
}
