/// <summary>
/// Lists request commands, and ADVERTISE_CONFIG is the only one, with value zero.
/// </summary>
public enum RequestCommand{ADVERTISE_CONFIG}
