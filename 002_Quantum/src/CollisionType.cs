/// <summary>
/// Four collision responses, declared outside any namespace, so other code names it as
/// global::CollisionType.
/// </summary>
public enum CollisionType
{
	Ignore,
	Destroy,
	Bounce,
	BounceOrDestroy,
}
