/// <summary>
/// Lists mission kinds, with NONE first as the zero default value.
/// </summary>
public enum MissionTypes
{
	NONE,
	PLAYCOUNT,
	COIN_COLLECT,
	DISTANCE,
	COIN_UNUSAGE,
	DONTJUMP,
	X2_COLLECT,
	MAGNET_COLLECT,
	HEADSTART_COLLECT,
	ZIPZIP_COLLECT
}
