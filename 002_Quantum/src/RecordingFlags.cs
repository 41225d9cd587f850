/// <summary>
/// Bit flags: Input is 1, Checksums is 2, Default is 3, and All is 0xFF.
/// </summary>
public enum RecordingFlags
{
	None,
	Input = 1 << 0,
	Checksums = 1 << 1,
	Default = Input + Checksums,
	All = 0xFF
}
