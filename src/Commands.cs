/// <summary>
/// Names four commands, LEFT, RIGHT, JUMP and CROUCH, as enum values numbered from zero.
/// </summary>
enum Commands
{
	LEFT,
	RIGHT,
	JUMP,
	CROUCH
}
